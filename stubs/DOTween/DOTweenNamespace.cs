// SDK stand-in (DOTween): the game only imports the namespace; one type is needed for it to exist in this library.
namespace DG.Tweening
{
    internal static class DOTweenNamespace
    {
    }
}
