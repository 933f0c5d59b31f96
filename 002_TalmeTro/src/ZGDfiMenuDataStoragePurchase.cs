/*
 * Looks up purchase entries by string id in the section returned by
 * ZGDfiPurchaseManager.GetDataPurchaseSection, which is fetched again on each access. The indexer
 * reads the entry's ZDataKey.productId value and returns it with the entry in a new DataPurchase.
 * ContainsId tests whether an id is present, and count gives the number of entries.
 */
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;

/// <summary>
/// Menu purchase data storage.
/// </summary>
internal class ZGDfiMenuDataStoragePurchase : MonoBehaviour
{
    public DataPurchase this[string purchaseId]
    {
        get
        {
            ZSection purchases = ZGDfiPurchaseManager.GetDataPurchaseSection();
            // Purchases are keyed by id string rather than by an enum, so there is no index-based
            // accessor; ContainsId can test an id before this lookup.
            ZSection purchase = purchases.GetValue<ZSection>(purchaseId);
            string productId = purchase.GetValue<string>(ZDataKey.productId);
            DataPurchase resultData = new DataPurchase(productId, purchase);
            return resultData;
        }
    }

    /// <summary>
    /// Get the number of purchases.
    /// </summary>
    public int count
    {
        get
        {
            ZSection purchases = ZGDfiPurchaseManager.GetDataPurchaseSection();
            int countValue = purchases.keysCount;
            return countValue;
        }
    }

    public bool ContainsId(string purchaseId)
    {
        ZSection purchases = ZGDfiPurchaseManager.GetDataPurchaseSection();
        return purchases.HasKey(purchaseId);
    }

    public class DataPurchase
    {
        public string productId;
        public ZSection data;

        public DataPurchase(string productId, ZSection data)
        {
            this.productId = productId;
            this.data = data;
        }

        public TValue GetValue<TValue>(string key)
        {
            return this.data.GetValue<TValue>(key);
        }
    }
}
