/*
 * Keeps string values by key in a ZSection. The section is loaded once in the constructor from
 * eternal_data.json under the mutable data path and written back to that file after every set or
 * delete. If loading returns null, an empty section is used.
 */
using UnityEngine;

using NorroRel;
using TalmeTro;
using JalriNor.Unity3d;

using JalriNor.Data;

public class ZGDfiEternalDataUtilityDefault : ZGDfiEternalDataUtility.IZGDfiEternalDataProvider
{
    private string _dataPath;
    private ZSection _dataStorage;

    #region Constructor

    public ZGDfiEternalDataUtilityDefault()
    {
        _dataPath = ZDataAux.mutableDataPath + "/Variables/eternal_data.json";
        _dataStorage = Load();
    }
    #endregion

    #region IZGDfiEternalDataProvider implementation

    /// <summary>
    /// Returns null for a key that is absent.
    /// </summary>
    public string GetStringForKey(string key)
    {
        string encodedValue = null;

        if (_dataStorage.HasKey(key))
            encodedValue = _dataStorage.GetValue<string>(key);

        return encodedValue;
    }

    /// <summary>
    /// The value comes first and the key second, and they are passed to SetupValue in that order.
    /// </summary>
    public void SetStringForKey(string keyValue, string key)
    {
        _dataStorage.SetupValue(keyValue, key);
        Save();
    }

    public void DeleteKey(string key)
    {
        _dataStorage.RemoveValue(key);
        Save();
    }
    #endregion

    private ZSection Load()
    {
        ZSection dataStorage = ZSection.TryLoadFromFile(_dataPath);
        if (dataStorage == null)
            dataStorage = new ZSection();
        return dataStorage;
    }

    private void Save()
    {
        _dataStorage.Save(_dataPath);
    }
}
