/*
 * Reads premium pack entries from the shared data section under ZDataKey.dataPremiumPacks, looked
 * up afresh on each access. The indexer maps a pack type to its key with ToEnumId and wraps the
 * matching sub-section with the type in a new DataPremiumPack. GetElementAtIndex casts an int to
 * the type and reuses the indexer, and count is the section's key count. DataPremiumPack exposes
 * its type and section only through getters, so callers cannot reassign them.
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
/// Menu premium pack data storage.
/// </summary>
internal class ZGDfiMenuDataStoragePremiumPack : MonoBehaviour
{
    public DataPremiumPack this[ZGDfiMenuPremiumPackType premiumPackType]
    {
        get
        {
            ZSection premiumPacks = ZDataUtility.GetData(ZDataKey.dataPremiumPacks);
            ZSection premiumPack = premiumPacks.GetValue<ZSection>(premiumPackType.ToEnumId());
            DataPremiumPack resultData = new DataPremiumPack(premiumPackType, premiumPack);
            return resultData;
        }
    }

    /// <summary>
    /// Get the number of premium packs.
    /// </summary>
    public int count
    {
        get
        {
            ZSection premiumPacks = ZDataUtility.GetData(ZDataKey.dataPremiumPacks);
            return premiumPacks.keysCount;
        }
    }

    /// <summary>
    /// Get the element at specified index.
    /// </summary>
    /// <returns>Premium pack data.</returns>
    /// <param name="index">Index.</param>
    public DataPremiumPack GetElementAtIndex(int index)
    {
        // The int is cast straight to the enum, so index 3 gives the type whose underlying value
        // is 3.
        ZGDfiMenuPremiumPackType premiumPackType = (ZGDfiMenuPremiumPackType)index;
        DataPremiumPack resultPremiumPackData = this[premiumPackType];
        return resultPremiumPackData;
    }

    public class DataPremiumPack
    {
        private ZGDfiMenuPremiumPackType _premiumPackType;
        private ZSection _data;

        public DataPremiumPack(ZGDfiMenuPremiumPackType premiumPackType, ZSection data)
        {
            this._premiumPackType = premiumPackType;
            this._data = data;
        }

        public ZGDfiMenuPremiumPackType premiumPackType
        {
            get
            {
                return this._premiumPackType;
            }
        }

        public ZSection data
        {
            get
            {
                return this._data;
            }
        }

        public TValue GetValue<TValue>(string key)
        {
            return this.data.GetValue<TValue>(key);
        }
    }
}
