// Stand-in for TextMesh Pro's 3D text (TMPro.TextMeshPro): plain data, no drawing.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; } = string.Empty;
        public float fontSize { get; set; } = 36f;
    }
}
