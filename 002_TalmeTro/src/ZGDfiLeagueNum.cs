/// <summary>
/// Four league values, numbered in declaration order: Bronze 0, Silver 1, Gold 2, Platinum 3.
/// </summary>
public enum ZGDfiLeagueNum
{
 Bronze,
 Silver,
 Gold,
 Platinum
}
