using UnityEngine;

/// <summary>
/// One offer slot of the Offers scene: whether it may show now, and showing it.
/// </summary>
public abstract class IsReadyAble : MonoBehaviour
{
    public abstract bool IsReady();
    public abstract void SetActiveOffer();
}
