// Stand-in for the engine's immediate-mode GUI: nothing is drawn; a button reads as pressed in the
// frame the host clicks the on-screen button with its text.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class GUI
    {
        private static string pressed;

        static GUI()
        {
            Engine.FrameEnd += () => pressed = null;
        }

        /// <summary>The host clicks the on-screen button with this text for the coming frame.</summary>
        public static void Press(string text)
        {
            pressed = text;
        }

        public static bool Button(Rect position, string text)
        {
            return text == pressed;
        }
    }
}
