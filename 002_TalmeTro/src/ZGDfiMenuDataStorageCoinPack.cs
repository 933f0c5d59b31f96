/*
 * Reads coin pack entries from the shared data section under ZDataKey.dataCoinPacks, fetching that
 * section again on every access instead of keeping a copy on the component. The indexer turns a
 * pack type into its key with ToEnumId, takes the matching sub-section and returns it with the
 * type in a new DataCoinPack. GetElementAtIndex casts an int to the pack type and goes through the
 * indexer, while count reports the section's key count.
 */
using System;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;

/// <summary>
/// Menu coin pack data storage.
/// </summary>
internal class ZGDfiMenuDataStorageCoinPack : MonoBehaviour
{
    public DataCoinPack this[ZGDfiMenuCoinPackType coinPackType]
    {
        get
        {
            ZSection coinPacks = ZDataUtility.GetData(ZDataKey.dataCoinPacks);
            ZSection coinPack = coinPacks.GetValue<ZSection>(coinPackType.ToEnumId());
            DataCoinPack resultData = new DataCoinPack(coinPackType, coinPack);
            return resultData;
        }
    }

    /// <summary>
    /// Get the number of coin packs.
    /// </summary>
    public int count
    {
        get
        {
            ZSection coinPacks = ZDataUtility.GetData(ZDataKey.dataCoinPacks);
            return coinPacks.keysCount;
        }
    }

    /// <summary>
    /// Get the element at specified index.
    /// </summary>
    /// <returns>Coin pack data.</returns>
    /// <param name="index">Index.</param>
    public DataCoinPack GetElementAtIndex(int index)
    {
        // The index is taken as the enum's underlying value, so index 2 gives the pack type whose
        // value is 2.
        ZGDfiMenuCoinPackType coinPackType = (ZGDfiMenuCoinPackType)index;
        DataCoinPack resultCoinPackData = this[coinPackType];
        return resultCoinPackData;
    }

    public class DataCoinPack
    {
        public ZGDfiMenuCoinPackType coinPackType;
        public ZSection data;

        public DataCoinPack(ZGDfiMenuCoinPackType coinPackType, ZSection data)
        {
            this.coinPackType = coinPackType;
            this.data = data;
        }

        public TValue GetValue<TValue>(string key)
        {
            return this.data.GetValue<TValue>(key);
        }
    }
}
