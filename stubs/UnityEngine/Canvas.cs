// Engine stand-in (Unity): Canvas, the root of a UI; only found through GetComponentInParent.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
