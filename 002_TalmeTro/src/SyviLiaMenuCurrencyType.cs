/// <summary>
/// Unknown is placed last after the real currencies.
/// </summary>
public enum SyviLiaMenuCurrencyType
{
 Coin,
 Usd,
 Premium,
 Unknown
}
