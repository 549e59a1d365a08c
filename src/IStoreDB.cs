/*
 * Store catalogue of items, looked up by car enum or listed whole.
 */
using System.Collections.Generic;

public interface IStoreDB
{
    StoreItem GetItem(CarDefinitions.CarEnum carEnum);
    int GetItemCount();
    List<StoreItem> GetItems();
}
