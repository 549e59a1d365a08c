/*
 * Describes a store entry by its car enum, icon sprite and name.
 */
using UnityEngine;

public interface IStoreItem
{
    CarDefinitions.CarEnum GetCarEnum();
    Sprite GetIcon();
    string GetName();
}
