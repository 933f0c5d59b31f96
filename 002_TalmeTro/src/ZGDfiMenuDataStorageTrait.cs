/*
 * Reads trait entries from the shared data under ZDataKey.dataTraits, queried anew on each access.
 * The indexer fetches one trait's sub-section with a single ZDataUtility.GetValue call keyed by
 * the trait's ToEnumId, and wraps it with the type in a new DataTrait. Unlike the indexer, count
 * loads the whole section and returns its key count. GetElementAtIndex casts an int to the trait
 * type and goes through the indexer.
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
/// Menu trait data storage.
/// </summary>
internal class ZGDfiMenuDataStorageTrait : MonoBehaviour
{
    public DataTrait this[ZGDfiMenuTraitType traitType]
    {
        get
        {
            ZSection traits = ZDataUtility.GetValue<ZSection>(ZDataKey.dataTraits, traitType.ToEnumId());
            DataTrait resultData = new DataTrait(traitType, traits);
            return resultData;
        }
    }

    /// <summary>
    /// Get the number of traits.
    /// </summary>
    public int count
    {
        get
        {
            ZSection dataTraits = ZDataUtility.GetData(ZDataKey.dataTraits);
            int countValue = dataTraits.keysCount;
            return countValue;
        }
    }

    /// <summary>
    /// Get the element at specified index.
    /// </summary>
    /// <returns>Trait data.</returns>
    /// <param name="index">Index.</param>
    public DataTrait GetElementAtIndex(int index)
    {
        // The index becomes the enum value as is, so index 1 yields the trait whose underlying
        // value is 1.
        ZGDfiMenuTraitType traitType = (ZGDfiMenuTraitType)index;
        DataTrait resultTraitData = this[traitType];
        return resultTraitData;
    }

    public class DataTrait
    {
        public ZGDfiMenuTraitType traitType;
        public ZSection data;

        public DataTrait(ZGDfiMenuTraitType traitType, ZSection data)
        {
            this.traitType = traitType;
            this.data = data;
        }

        public TValue GetValue<TValue>(string key)
        {
            return this.data.GetValue<TValue>(key);
        }
    }
}
