// Engine stand-in (Unity): Renderer (visibility set by the host, per-renderer material) and MeshRenderer.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] Material ownMaterial;

        // No camera here: the host says whether the renderer is seen.
        public bool isVisible { get; internal set; }

        // The first access makes this renderer's own material.
        public Material material => ownMaterial ?? (ownMaterial = new Material());
    }

    public class MeshRenderer : Renderer
    {
    }
}
