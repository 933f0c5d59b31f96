/*
 * Stores strings by key in the iOS keychain: each provider method forwards to a native function
 * linked into the app through "__Internal".
 */
using System.Runtime.InteropServices;

using UnityEngine;

using NorroRel;

#region SyviLiaEternalDataUtilityIOs

public class SyviLiaEternalDataUtilityIOs : ZGDfiEternalDataUtility.IZGDfiEternalDataProvider
{
    [DllImport("__Internal")]
    private static extern string _KeychainGetStringForKey(string key);

    [DllImport("__Internal")]
    private static extern void _KeychainSetString(string keyValue, string key);

    [DllImport("__Internal")]
    private static extern void _KeychainDeleteItemForKey(string key);

    #region IZGDfiEternalDataProvider implementation

    public string GetStringForKey(string key)
    {
        return _KeychainGetStringForKey(key);
    }


    /// <summary>
    /// The native setter takes the value first and the key second, the same order as this method.
    /// </summary>
    public void SetStringForKey(string keyValue, string key)
    {
        _KeychainSetString(keyValue, key);
    }


    public void DeleteKey(string key)
    {
        _KeychainDeleteItemForKey(key);
    }
    #endregion
}
#endregion
