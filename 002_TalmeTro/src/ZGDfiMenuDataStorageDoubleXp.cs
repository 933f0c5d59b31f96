/*
 * Reads double XP entries from the shared data section under ZDataKey.dataDoubleXp, fetching it
 * again on every access. The indexer maps a ZGDfiDoubleXpType to its key with ToEnumId, takes the
 * matching sub-section and returns it paired with the type in a new DataDoubleXp.
 * GetElementAtIndex casts an int to that type and reuses the indexer, and count is the number of
 * keys in the section.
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
/// Menu double XP data storage.
/// </summary>
internal class ZGDfiMenuDataStorageDoubleXp : MonoBehaviour
{
    public DataDoubleXp this[ZGDfiDoubleXpType doubleXpType]
    {
        get
        {
            ZSection doubleXps = ZDataUtility.GetData(ZDataKey.dataDoubleXp);
            ZSection doubleXp = doubleXps.GetValue<ZSection>(doubleXpType.ToEnumId());
            DataDoubleXp resultData = new DataDoubleXp(doubleXpType, doubleXp);
            return resultData;
        }
    }

    /// <summary>
    /// Get the number of double XP entries.
    /// </summary>
    public int count
    {
        get
        {
            ZSection doubleXps = ZDataUtility.GetData(ZDataKey.dataDoubleXp);
            return doubleXps.keysCount;
        }
    }

    /// <summary>
    /// Get the element at specified index.
    /// </summary>
    /// <returns>Double XP data.</returns>
    /// <param name="index">Index.</param>
    public DataDoubleXp GetElementAtIndex(int index)
    {
        // The int becomes the enum value directly, so index 0 yields the type whose underlying
        // value is 0.
        ZGDfiDoubleXpType doubleXpType = (ZGDfiDoubleXpType)index;
        DataDoubleXp resultDoubleXpData = this[doubleXpType];
        return resultDoubleXpData;
    }

    public class DataDoubleXp
    {
        public ZGDfiDoubleXpType doubleXpType;
        public ZSection data;

        public DataDoubleXp(ZGDfiDoubleXpType doubleXpType, ZSection data)
        {
            this.doubleXpType = doubleXpType;
            this.data = data;
        }

        public TValue GetValue<TValue>(string key)
        {
            return this.data.GetValue<TValue>(key);
        }
    }
}
