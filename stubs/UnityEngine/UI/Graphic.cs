// Engine stand-in (Unity): UnityEngine.UI Graphic and MaskableGraphic, the base of Image and Text.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Material sharedMaterial;

        public Color color { get; set; } = Color.white;

        // The material the graphic draws with, not a copy: changes to it are shared.
        public Material material
        {
            get
            {
                if (sharedMaterial == null)
                {
                    sharedMaterial = new Material();
                }
                return sharedMaterial;
            }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
