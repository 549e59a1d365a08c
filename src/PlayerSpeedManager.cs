using UnityEngine;

/// <summary>
/// Holds the length of each world the player drives through, in score units.
/// </summary>
public class PlayerSpeedManager : MonoBehaviour
{
    [SerializeField] private int[] worldLengths;

    /// <summary>
    /// The total length of all worlds: the whole run a level spans.
    /// </summary>
    public int GetWorldsLenght()
    {
        int total = 0;
        foreach (int length in worldLengths)
        {
            total += length;
        }
        return total;
    }
}
