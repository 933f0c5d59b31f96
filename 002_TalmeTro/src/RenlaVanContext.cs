using System.Collections.Generic;

/// <summary>
/// The values a cursor hands to its patterns' conditions for one check; a condition may narrow a
/// value for the conditions after it.
/// </summary>
public class RenlaVanContext
{
    public enum Key
    {
        fragsDelta,
        enemies,
        bonuses,
    }

    private Dictionary<Key, object> _values;

    public RenlaVanContext()
    {
        _values = new Dictionary<Key, object>();
    }

    /// <summary>
    /// Copies the prototype's entries, so changes to the copy leave the prototype as it was.
    /// </summary>
    public RenlaVanContext(RenlaVanContext proto)
    {
        _values = new Dictionary<Key, object>(proto._values);
    }

    public void SetValue(Key key, object value)
    {
        _values[key] = value;
    }

    public T GetValue<T>(Key key)
    {
        return (T)_values[key];
    }

    public void Clear()
    {
        _values.Clear();
    }
}
