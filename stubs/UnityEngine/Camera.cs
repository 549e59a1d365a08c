// Engine stand-in (Unity): Camera, only its normalized viewport rect.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }
}
