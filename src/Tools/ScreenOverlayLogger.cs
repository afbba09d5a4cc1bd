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
            if (count>60)
            {
                string text = DebugText.text;

                int index = text.IndexOf(System.Environment.NewLine);

                text = text.Substring(index + System.Environment.NewLine.Length);

                DebugText.text = text;
            }
            DebugText.text += "\n"+ log;
            count++;
        }
    }
}
