using System;
using UnityEngine;

/// <summary>
/// The cars' table, indexed by CarDefinitions.CarEnum from the worst car to the best; a car is
/// owned once the store has stored "CarOwned&lt;index&gt;" = 1.
/// </summary>
public class CarStatsDB : MonoBehaviour
{
    [Serializable]
    public class CarStats
    {
        public int startWorld;
        public int freeGiftValue;
    }

    private const string CAR_OWNED = "CarOwned";

    // One entry per CarEnum value, in enum order.
    [SerializeField] private CarStats[] carStats;

    public int GetCarIndex(CarDefinitions.CarEnum car)
    {
        return (int)car;
    }

    public CarStats GetCarStats(CarDefinitions.CarEnum car)
    {
        return carStats[GetCarIndex(car)];
    }

    /// <summary>
    /// The index of the best car the player owns, or -1 while none is owned.
    /// </summary>
    public int GetBestOwnedCarIndex()
    {
        for (int i = carStats.Length - 1; i >= 0; i--)
        {
            if (PlayerPrefs.GetInt(CAR_OWNED + i, 0) == 1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The best owned car's stats; the first car's while none is owned, as that is the car the
    /// player drives then.
    /// </summary>
    public CarStats GetBestOwnedCar()
    {
        return carStats[Mathf.Max(GetBestOwnedCarIndex(), 0)];
    }
}
