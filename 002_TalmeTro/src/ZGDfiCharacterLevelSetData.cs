/// <summary>
/// Immutable pair of a menu character type and a target level, stored as a bundle purchase value
/// and later applied as that character's level.
/// </summary>
public class ZGDfiCharacterLevelSetData
{
    private readonly ZGDfiMenuCharacterType _characterType;
    private readonly int _level;

    public ZGDfiCharacterLevelSetData(ZGDfiMenuCharacterType characterType, int level)
    {
        _characterType = characterType;
        _level = level;
    }

    public ZGDfiMenuCharacterType characterType
    {
        get { return _characterType; }
    }

    public int level
    {
        get { return _level; }
    }
}
