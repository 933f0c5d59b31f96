/// <summary>
/// Menu move items; values follow declaration order from None = 0.
/// </summary>
public enum ZGDfiMenuMoveItemType
{
 None,
 Online0,
 Online2,
 Local2,
 Local1,
 Local0,
 Logo,
 Duel,
 Online1
}
