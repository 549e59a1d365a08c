using UnityEngine;

/// <summary>
/// Base of the road pieces' traffic spawners: each picks from the available traffic prefabs and
/// returns the car it spawned, or null.
/// </summary>
public abstract class RoadTrafficSpawner : MonoBehaviour
{
    protected abstract CarValues SpawnTraffic(GameObject[] availableTraffic, PlayerController player);
}
