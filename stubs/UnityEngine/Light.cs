// Engine stand-in (Unity): Light, only its intensity.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
