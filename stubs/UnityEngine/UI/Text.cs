// Stand-in for the engine's UI Text: the string it shows. Each change of the string is announced
// through TextChanged, so the host can print what a player would read.
using System;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField]
        private string textValue = "";

        /// <summary>Raised after the text of any Text changes to a different string.</summary>
        public static event Action<Text> TextChanged = t => { };

        public string text
        {
            get { return textValue; }
            set
            {
                if (textValue == value)
                {
                    return;
                }
                textValue = value;
                TextChanged(this);
            }
        }
    }
}
