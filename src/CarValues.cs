using UnityEngine;

/// <summary>
/// Marks a traffic car; spawners return it for the car they placed.
/// </summary>
public class CarValues : MonoBehaviour
{
}
