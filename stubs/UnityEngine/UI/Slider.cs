// Stand-in for the engine's UI Slider: its value, kept within the default range 0 to 1.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField]
        private float sliderValue;

        public float value
        {
            get { return sliderValue; }
            set { sliderValue = Mathf.Clamp01(value); }
        }
    }
}
