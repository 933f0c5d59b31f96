/// <summary>
/// Currency kinds Coin, Usd and Premium, with Unknown last.
/// </summary>
public enum ZGDfiMenuCurrencyType
{
 Coin,
 Usd,
 Premium,
 Unknown
}
