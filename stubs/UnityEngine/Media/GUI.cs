// Stand-in for the engine's immediate-mode GUI: nothing is drawn and no one clicks, so a button
// is never pressed.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
