/*
 * Overrides RoadTrafficSpawner's spawn step and returns null for every call.
 */
using UnityEngine;

public class FromTheSideTrafficSpawner : RoadTrafficSpawner 
{
    protected override CarValues SpawnTraffic(GameObject[] availableTraffic, PlayerController player)
    {
        return null;
    }
}
