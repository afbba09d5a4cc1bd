/*
 * Appends messages to a UI text, one per line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.Tools
{
    public class ScreenOverlayLogger : MonoBehaviour
    {
        public Text DebugText;
        private int count;
        public void Log(string log)
        {
            // From the 62nd call on, each message first cuts the text up to its first line break,
            // so the 62 latest messages stay visible.
            if (count>60)
            {
                string text = DebugText.text;

                int index = text.IndexOf('\n');

                text = text.Substring(index + 1);

                DebugText.text = text;
            }
            DebugText.text += "\n"+ log;
            count++;
        }
    }
}
