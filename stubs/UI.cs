// Stand-in for the Unity engine's uGUI widgets (UnityEngine.UI.Text, Image, Slider). Nothing is drawn; each keeps its
// value. Not the engine: just enough for the game's scripts to run here.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        private float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float sliderValue;
        private readonly SliderEvent changed = new SliderEvent();

        // Between the default minValue 0 and maxValue 1; a change is sent to onValueChanged.
        public float value
        {
            get { return sliderValue; }
            set
            {
                float clamped = Mathf.Clamp(value, 0f, 1f);
                if (clamped == sliderValue) return;
                sliderValue = clamped;
                changed.Invoke(clamped);
            }
        }

        public SliderEvent onValueChanged { get { return changed; } }
    }
}
