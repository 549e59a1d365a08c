// Engine stand-in (Unity): UnityEngine.UI.Image, a sprite on the UI.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
