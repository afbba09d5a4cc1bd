// Stand-in for the engine's Input: the host sets the keys and buttons pressed in a frame; a press
// reads as down, held and released in that one frame, and is cleared at the frame's end.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        F = 102,
        Q = 113,
        R = 114,
        S = 115,
        W = 119
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<string> buttons = new HashSet<string>();

        static Input()
        {
            Engine.FrameEnd += () =>
            {
                keys.Clear();
                buttons.Clear();
            };
        }

        /// <summary>The host presses a key for the coming frame.</summary>
        public static void Press(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>The host presses a virtual button (such as "Submit") for the coming frame.</summary>
        public static void PressButton(string buttonName)
        {
            buttons.Add(buttonName);
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttons.Contains(buttonName);
        }
    }
}
