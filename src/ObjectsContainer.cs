using UnityEngine;

/// <summary>
/// Pool holder for road pieces: a piece that is no longer used waits here, inactive.
/// </summary>
public class ObjectsContainer : MonoBehaviour
{
    public void EndUsing(Transform piece)
    {
        piece.parent = transform;
        piece.gameObject.SetActive(false);
    }
}
