/*
 * Scatters pooled coin bags at random points inside the rectangle spanned by two corner
 * transforms, and keeps each bag together with the pool it came from so it can be handed back.
 * SpawnNormalCoins and SpawnGift both clear the current bags and then refill from every pool
 * listed in the shared spawning settings. Normal counts come from score or level progress, while
 * gifts come from the best owned car's gift value. Outside gift mode, Update lets the bags move
 * only while the player is inside that rectangle. Picked-up bags come back through ReturnCoin.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinSpawner : MonoBehaviour
{
    /// <summary>
    /// Score at which the endless spawn curve is sampled at 1; for example, a score of 150 samples
    /// it at 0.5.
    /// </summary>
    private const int maxCoinsDistance = 300;
    /// <summary>
    /// Number of bags a gift is split into. The gift value is divided by this with integer
    /// division, so a value of 250 gives 20 bags worth 12 each and the remaining 10 is not spawned.
    /// </summary>
    private const int dailyGiftCoinCount = 20;
    private const float Y_HEIGHT = 1;

    /// <summary>
    /// If left at its default of 0, it makes every non-gift count 0, so no normal coins spawn.
    /// </summary>
    public static float playerCarCashMultiplier;

    [SerializeField] private Transform vertex1;
    [SerializeField] private Transform vertex2;

    /// <summary>
    /// Cached by RespawnCoins and read by IsOnRoad; before the first respawn all four are 0, so no
    /// position counts as inside.
    /// </summary>
    private float minX, maxX, minZ, maxZ;
    private bool giftCollectedReported = false;
    private bool isDailyGift = false;
    /// <summary>
    /// Each entry keeps a bag with its own pool, because the settings can hold several pools and a
    /// bag must go back to the one that produced it.
    /// </summary>
    private List<CoinBagHolder> coinsBagHolders = new List<CoinBagHolder>();

    void Update()
    {
        // In gift mode the bags keep whatever canMove value they were last given.
        if (!isDailyGift)
        {
            // Evaluated once per frame and applied to every bag, so all bags start or stop moving
            // together.
            bool canMove = IsOnRoad(Singleton<PrefabReferences>.Instance.Player.position);

            foreach (CoinBagHolder coinHolder in coinsBagHolders)
            {
                coinHolder.coinBag.canMove = canMove;
            }
        }
    }

    public void CleanCoins()
    {
        foreach (CoinBagHolder coin in coinsBagHolders)
        {
            coin.pool.Return(coin.coinBag);
        }

        coinsBagHolders.Clear();
    }

    public void SpawnNormalCoins()
    {
        giftCollectedReported = true;
        isDailyGift = false;
        RespawnCoins(false);
    }

    void RespawnCoins(bool isDailyGift)
    {
        // Bags from the previous round go back to their pools first, so two rounds never coexist.
        CleanCoins();

        // Using Min and Max lets the two corner transforms sit in either order.
        minX = Mathf.Min(vertex1.transform.position.x, vertex2.transform.position.x);
        maxX = Mathf.Max(vertex1.transform.position.x, vertex2.transform.position.x);
        minZ = Mathf.Min(vertex1.transform.position.z, vertex2.transform.position.z);
        maxZ = Mathf.Max(vertex1.transform.position.z, vertex2.transform.position.z);

        foreach (CoinSpawnInfo coinSpawnInfo in Singleton<CoinsSpawningSettings>.Instance.coinSpawnInfos)
        {
            RespawnCoinsFromPool(coinSpawnInfo, isDailyGift);
        }
    }

    void RespawnCoinsFromPool(CoinSpawnInfo coinSpawnInfo, bool isDailyGift)
    {
        if (!isDailyGift)
        {
            // A fractional count works as a probability. For 2.3, the loop spawns two bags and
            // leaves 0.3, which gives a 30% chance of a third bag. An exact 2 leaves 1 for the
            // final roll.
            float count = GetCoinsCount(coinSpawnInfo);
            while (count > 1)
            {
                SpawnSingleCoin(coinSpawnInfo.pool, minX, maxX, minZ, maxZ, Singleton<CoinsSpawningSettings>.Instance.coinValue);
                count--;
            }
            if (UnityEngine.Random.Range(0f, 1f) < count)
                SpawnSingleCoin(coinSpawnInfo.pool, minX, maxX, minZ, maxZ, Singleton<CoinsSpawningSettings>.Instance.coinValue);
        }
        else
        {
            // This branch runs once per configured pool, so each pool contributes its own 20 gift
            // bags.
            int value = Singleton<PrefabReferences>.Instance.CarStatsDB.GetBestOwnedCar().freeGiftValue / dailyGiftCoinCount;
            for (int i = 0; i < dailyGiftCoinCount; i++)
            {
                SpawnSingleCoin(coinSpawnInfo.pool, minX, maxX, minZ, maxZ, value);
            }
        }
    }

    private float GetCoinsCount(CoinSpawnInfo coinSpawnInfo)
    {
        // Stays 0, and nothing spawns, when a mode is active and its level is completed, when the
        // mode is not Level, or when progress is below the level's threshold.
        float count = 0;
        if (GameplayManager.CurrentGameMode == null)
        {
            // Endless path: count is curve(score/300) × spawnMaxAmmount × spawnFactor ×
            // multiplier. With score 150, the default linear curve, max 2 and both factors at 1,
            // this gives 0.5 × 2 = 1 coin.
            float coef = Singleton<ScoreCounter>.Instance.GetScore() / (float)maxCoinsDistance;
            count = (coinSpawnInfo.spawnCurve.Evaluate(coef) * coinSpawnInfo.spawnMaxAmmount * Singleton<CoinsSpawningSettings>.Instance.spawnFactor) * playerCarCashMultiplier;
        }
        else if (!GameplayManager.CurrentGameMode.IsCompleted(GameplayManager.CurrentLevel))
        {
            // Progress is (score + 1) divided by the world length.
            PlayerSpeedManager playerSpeedManager = Singleton<PrefabReferences>.Instance.Player.GetComponent<PlayerSpeedManager>();
            //that's correct because Score starts from 0
            float progress = (float)(Singleton<ScoreCounter>.Instance.GetScore() + 1) / (float)playerSpeedManager.GetWorldsLenght();
            // For Level mode, coins appear only from the level's progress threshold onward, and
            // the count is lerped from the level's minimum to its maximum. For example, with min
            // 10, max 30 and progress 0.5, it is 20 × curve(0.5).
            if (GameplayManager.CurrentGameMode.Mode == GameMode.Level && progress >= GameplayManager.CurrentGameMode.GetLevelProgress(GameplayManager.CurrentLevel))
            {
                LevelModeController controller = Singleton<PrefabReferences>.Instance.LevelModeController;
                int from = controller.GetMinCoinsAmountInLevel(GameplayManager.CurrentLevel);
                int to = controller.GetMaxCoinsAmountInLevel(GameplayManager.CurrentLevel);
                count = (coinSpawnInfo.spawnCurve.Evaluate(progress) * Mathf.Lerp(from, to, progress) *
                Singleton<CoinsSpawningSettings>.Instance.spawnFactor) * playerCarCashMultiplier;
            }
        }

        return count;
    }

    void SpawnSingleCoin(CoinsPool pool, float minX, float maxX, float minZ, float maxZ, int coinValue)
    {
        CoinBagHolder coin = new CoinBagHolder();
        coin.pool = pool;
        coin.coinBag = pool.Get();
        // Uniform position inside the rectangle at a fixed height.
        coin.coinBag.transform.position = new Vector3(Random.Range(minX, maxX), Y_HEIGHT, Random.Range(minZ, maxZ));
        // While the bag is in use it is parented to the spawner; CoinsPool.Return moves it back
        // under the pool.
        coin.coinBag.transform.parent = transform;

        coin.coinBag.SetCoinSpawner(this);
        coin.coinBag.SetCoinValue(coinValue);
        
        coinsBagHolders.Add(coin);
    }

	public void ReturnCoin(CoinBag coin)
	{
        // Matches the bag by reference. If the bag is not tracked, only an error is logged and the
        // list stays unchanged.
        CoinBagHolder holder = coinsBagHolders.Find(x => x.coinBag == coin);
        if (holder != null)
        {
            holder.pool.Return(coin);
        }
        else
        {
            Debug.LogError("Returned coin cannot be found");
        }

        coinsBagHolders.Remove(holder);
    }

    bool IsOnRoad(Vector3 position)
    {
        // Uses strict comparisons, so a point exactly on an edge counts as off the road.
        return position.x > minX && position.x < maxX && position.z > minZ && position.z < maxZ;
    }

    public void SpawnGift()
    {
        // While the gift coins are out, Update stops toggling coin movement.
        isDailyGift = true;
        giftCollectedReported = false;
        RespawnCoins(true);
    }

    /// <summary>
    /// Returns a fresh list, so callers can't alter the tracking list, but the bags in it are the
    /// live instances.
    /// </summary>
    public List<CoinBag> GetCoinBags()
    {
        List<CoinBag> list = new List<CoinBag>();
        foreach (CoinBagHolder holder in coinsBagHolders)
        {
            list.Add(holder.coinBag);
        }
        return list;
    }

    public void TryReportGiftCollected()
    {
        // SpawnGift clears this flag and SpawnNormalCoins sets it.
        if (!giftCollectedReported)
        {
            giftCollectedReported = true;
        }
    }
}

class CoinBagHolder
{
    public CoinBag coinBag;
    public CoinsPool pool;
}
