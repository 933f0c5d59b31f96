/// <summary>
/// An immutable pair of a field name and a string value, both set once in the constructor and
/// exposed only through getters.
/// </summary>
internal class ZGDfiProfileDbData
{
    // DATA
    private readonly string _fieldName;
    private readonly string _value;

    // METHODS
    public ZGDfiProfileDbData(string fieldName, string value)
    {
        _fieldName = fieldName;
        _value = value;
    }

    // PROPERTIES
    public string fieldName
    {
        get { return _fieldName; }
    }

    public string value
    {
        get { return _value; }
    }
}
