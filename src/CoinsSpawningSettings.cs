/*
 * Singleton holding the coin spawn configuration. When it wakes, it adds one CoinsPool per entry
 * to its own GameObject and passes along the prefab and prefill count. The spawner later reads
 * these pools and factors for every respawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinsSpawningSettings : Singleton<CoinsSpawningSettings>
{
    public List<CoinSpawnInfo> coinSpawnInfos;

    /// <summary>
    /// Multiplies every normal coin count but has no effect on gift coins.
    /// </summary>
    public float spawnFactor = 1f;
    
    /// <summary>
    /// Value of each normal coin bag.
    /// </summary>
    public int coinValue = 10;

    protected override void Awakened()
    {
        foreach (CoinSpawnInfo coinSpawnInfo in coinSpawnInfos)
        {
            coinSpawnInfo.pool = gameObject.AddComponent<CoinsPool>();
            coinSpawnInfo.pool.SetValues(coinSpawnInfo.preSpawnAmmount, coinSpawnInfo.prefab);
        }
    }
}

[Serializable]
public class CoinSpawnInfo
{
    public GameObject prefab;
    /// <summary>
    /// Hidden in the Inspector because it is filled at runtime in Awakened.
    /// </summary>
    [HideInInspector]public CoinsPool pool;
    [Tooltip("Ammount to be spawned in Start, in order to avoid performance peaks during game")]
    public int preSpawnAmmount;
    /// <summary>
    /// Endless-mode cap, scaled by the curve value.
    /// </summary>
    public float spawnMaxAmmount = 2f;
    /// <summary>
    /// Defaults to a linear ramp from 0 to 1.
    /// </summary>
    public AnimationCurve spawnCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
}
