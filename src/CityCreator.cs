using UnityEngine;

/// <summary>
/// Keeps the point on the road where a continued run puts the player back.
/// </summary>
public class CityCreator : MonoBehaviour
{
    [SerializeField] private Transform continuePoint;

    public Vector3 GetPlayerPositionToContinue()
    {
        return continuePoint.position;
    }

    public Quaternion GetPlayerRotationToContinue()
    {
        return continuePoint.rotation;
    }
}
