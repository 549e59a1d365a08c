using UnityEngine;

/// <summary>
/// The level-mode table: the least and the most coins a level spreads over its run, indexed by
/// level.
/// </summary>
public class LevelModeController : MonoBehaviour
{
    [SerializeField] private int[] minCoinsAmounts;
    [SerializeField] private int[] maxCoinsAmounts;

    public int GetMinCoinsAmountInLevel(int level)
    {
        return minCoinsAmounts[level];
    }

    public int GetMaxCoinsAmountInLevel(int level)
    {
        return maxCoinsAmounts[level];
    }
}
