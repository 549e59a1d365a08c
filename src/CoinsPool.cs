/*
 * Keeps inactive coin bag instances for reuse. It prefills them in Start, hands them out activated
 * and takes them back deactivated under its own transform. When no bag is free, Get instantiates a
 * new one, so the pool grows instead of failing. SetValues must run before Start for the prefill
 * to use its values, and the spawning settings call it right after AddComponent.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinsPool : MonoBehaviour
{
    [SerializeField] int preSpawnAmmount;
    [SerializeField] GameObject coinPrefab;

    /// <summary>
    /// Get moves a bag from available to used, and Return moves it back.
    /// </summary>
    List<CoinBag> coinsAvailable = new List<CoinBag>();
    List<CoinBag> coinsUsed = new List<CoinBag>();

    public void SetValues(int preSpawnAmmount, GameObject coinPrefab)
    {
        this.preSpawnAmmount = preSpawnAmmount;
        this.coinPrefab = coinPrefab;
    }

    private void Start()
    {
        for (int i = 0; i < preSpawnAmmount; i++)
        {
            CoinBag coin = Spawn();
            coinsAvailable.Add(coin);
        }
    }

    public CoinBag Get()
    {
        CoinBag coin;

        if (coinsAvailable.Count > 0)
        {
            // Takes the front entry; Remove then finds that same entry at index 0.
            coin = coinsAvailable[0];
            coinsAvailable.Remove(coin);
            coinsUsed.Add(coin);
        }
        else
        {
            coin = Spawn();
            coinsUsed.Add(coin);
        }

        coin.gameObject.SetActive(true);
        return coin;
    }


    public void Return(CoinBag coin)
    {
        // Reparenting keeps returned bags out of the spawner's hierarchy.
        coin.transform.parent = transform;
        coin.gameObject.SetActive(false);

        coinsUsed.Remove(coin);
        coinsAvailable.Add(coin);
    }

    CoinBag Spawn()
    {
        // Created at the origin and inactive. The prefab needs a CoinBag component for the
        // following calls to work.
        CoinBag coin = Instantiate(coinPrefab, Vector3.zero, Quaternion.identity).GetComponent<CoinBag>();
        coin.gameObject.SetActive(false);
        return coin;
    }
}
