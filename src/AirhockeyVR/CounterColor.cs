/*
 * Tints Image once at Start with ColorConfig's color for TypeOfPlayer. Later changes to the field
 * or the config are not reapplied.
 */
using Ru.Mirefen.PingPongVR;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class CounterColor : MonoBehaviour
    {
        public PlayerType TypeOfPlayer;
        public Image Image;
        public Text Text;

        private void Start()
        {
            var color = ColorConfig.Instance.GetColorByType(TypeOfPlayer);
            Image.color = color;
        }
    }
}
