using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Named values of one party slot that tracks its changes: the values as last confirmed (sent or
/// received) are kept beside the current ones until ConfirmChanges.
/// </summary>
public class ZParamSet
{
  private Dictionary<string, object> _params = new Dictionary<string, object>();
  private Dictionary<string, object> _confirmedParams = new Dictionary<string, object>();

  public void SetParam(string key, object value)
  {
    _params[key] = value;
  }

  public TValue GetParam<TValue>(string key)
  {
    return (TValue)_params[key];
  }

  public bool ContainsParam(string key)
  {
    return _params.ContainsKey(key);
  }

  public void Clear()
  {
    _params.Clear();
  }

  public void ConfirmChanges()
  {
    _confirmedParams = new Dictionary<string, object>(_params);
  }

  /// <summary>
  /// Fills diffLocal with the new values of changed or added keys, diffRemote with the confirmed
  /// values of changed or deleted keys and deletedKeys with the deleted keys; true when anything
  /// differs.
  /// </summary>
  public bool GetDiff(Dictionary<string, object> diffLocal, Dictionary<string, object> diffRemote, List<string> deletedKeys)
  {
    bool hasDiff = false;
    foreach (var pIt in _params)
    {
      object confirmedValue;
      bool isConfirmed = _confirmedParams.TryGetValue(pIt.Key, out confirmedValue);
      if (!isConfirmed || !object.Equals(confirmedValue, pIt.Value))
      {
        hasDiff = true;
        diffLocal[pIt.Key] = pIt.Value;
        if (isConfirmed)
        {
          diffRemote[pIt.Key] = confirmedValue;
        }
      }
    }
    foreach (var pIt in _confirmedParams)
    {
      if (!_params.ContainsKey(pIt.Key))
      {
        hasDiff = true;
        diffRemote[pIt.Key] = pIt.Value;
        deletedKeys.Add(pIt.Key);
      }
    }
    return hasDiff;
  }

  public Hashtable ToHashtable()
  {
    var result = new Hashtable();
    foreach (var pIt in _params)
    {
      result[pIt.Key] = pIt.Value;
    }
    return result;
  }

  /// <summary>
  /// Replaces the current values with the table's; the confirmed ones stay until ConfirmChanges.
  /// </summary>
  public void SetFromHashtable(Hashtable data)
  {
    _params.Clear();
    foreach (DictionaryEntry entry in data)
    {
      _params[(string)entry.Key] = entry.Value;
    }
  }
}
