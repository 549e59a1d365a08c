/*
 * Contracts for merging two snapshot strings into one, gating local notifications on JSON
 * conditions, and receiving product update and purchase failure events.
 */
using SimpleJSON;
using UnityEngine;

namespace JalvoVio
{
    /// <summary>
    /// Receives two snapshot data strings and returns the single string to keep.
    /// </summary>
    public delegate string ConflictResolver(string snapBaseData, string snapSecondData);

    [SerializeField]
    public interface ILocalNotificationPerGame
    {
        bool IsNotificationAllowed(JSONNode conditionsNode);
        string GetRealMessage(string msg);
        string GetCountryCode();
        string GetJsonStringFromPlayfab();
        string GetDataFromGTM();
    }

    public interface IProductEvents
    {
        void OnProductUpdated(JalvoVio.Internal.IAP.ProductInfo prodInfo, JalvoVio.Internal.IAP.E_UpdateReason reason);
        void OnPurchaseFailed(JalvoVio.Internal.IAP.ProductInfo prodInfo, JalvoVio.Internal.IAP.E_FailReason reason);
        void OnLeveledMaxLevelAchieved();
    }
}
