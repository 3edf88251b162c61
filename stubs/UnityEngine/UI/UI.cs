// Stand-in for Unity's UnityEngine.UI components (Graphic, Text, Image, RawImage, Selectable, Button,
// Toggle, Slider, CanvasScaler): plain data, no drawing, no input. They are MonoBehaviours, as Unity's.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = string.Empty;
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        float _fillAmount = 1f;
        public Sprite sprite { get; set; }
        public Type type { get; set; }

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        float _min, _max = 1f, _value;

        /// <summary>Setting a bound clamps the value again, as Unity's.</summary>
        public float minValue { get { return _min; } set { _min = value; this.value = _value; } }
        public float maxValue { get { return _max; } set { _max = value; this.value = _value; } }
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, _min, _max); } }
    }

    public class CanvasScaler : MonoBehaviour { }
}
