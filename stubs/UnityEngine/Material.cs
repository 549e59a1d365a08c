// Engine stand-in (Unity): Material, a main color and named textures.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material()
        {
            color = Color.white;
        }

        public Color color { get; set; }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        // The read side of SetTexture, so that a test can see what was set.
        public Texture GetTexture(string name)
        {
            return textures.TryGetValue(name, out Texture value) ? value : null;
        }
    }
}
