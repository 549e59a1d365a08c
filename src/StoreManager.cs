using System;
using UnityEngine;

/// <summary>
/// The car store: a bought car is recorded as owned in PlayerPrefs and announced with OnCarBought.
/// </summary>
public class StoreManager : MonoBehaviour
{
    public static event Action<CarDefinitions.CarEnum> OnCarBought = delegate { };

    public void BuyCar(CarDefinitions.CarEnum car)
    {
        PlayerPrefs.SetInt("CarOwned" + (int)car, 1);
        OnCarBought(car);
    }
}
