// Engine stand-in (Unity): UnityEngine.UI.Text, a label; rich-text tags are kept as written.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }
}
