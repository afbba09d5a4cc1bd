/*
 * Holds a table tag string, reachable through a static Instance that is set by whichever instance
 * last ran Awake.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class TagStorage : MonoBehaviour
    {
        public static TagStorage Instance { get; private set; }

        public string Table = "Table";

        private void Awake()
        {
            Instance = this;
        }
    }
}
