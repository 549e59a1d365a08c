using System;
using UnityEngine;

/// <summary>
/// One store entry: a car with its icon and name.
/// </summary>
[Serializable]
public class StoreItem : IStoreItem
{
    public CarDefinitions.CarEnum carEnum;
    public Sprite icon;
    public string name;

    public CarDefinitions.CarEnum GetCarEnum()
    {
        return carEnum;
    }

    public Sprite GetIcon()
    {
        return icon;
    }

    public string GetName()
    {
        return name;
    }
}
