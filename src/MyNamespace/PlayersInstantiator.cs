/*
 * On Awake creates one instance for Player1 and one for Player2 from the prefabs set in the Data
 * array, skipping any type without a prefab.
 */
using Ru.Mirefen.AirhockeyVR;
using System.Linq;
using UnityEngine;

namespace MyNamespace
{
    public class PlayersInstantiator : MonoBehaviour
    {
        public InstanceData[] Data;

        [System.Serializable]
        public struct InstanceData
        {
            public PlayerType Type;
            public GameObject Prefab;
        }

        void Awake()
        {
            Instance(PlayerType.Player1, PlayerType.Player2);
        }

        void Instance(PlayerType firstPlayer, PlayerType secondPlayer)
        {
            Instance(firstPlayer);
            Instance(secondPlayer);
        }

        void Instance(PlayerType playerType)
        {
            var prefab = FindPrefab(playerType);
            if (prefab)
            {
                Instantiate(prefab);
            }
        }

        GameObject FindPrefab(PlayerType playerType)
        {
            // When no entry matches, Find returns a default InstanceData whose Prefab is null, so
            // nothing is created; with duplicate entries the first one wins.
            return Data.ToList().Find(x => x.Type == playerType).Prefab;
        }
    }
}
