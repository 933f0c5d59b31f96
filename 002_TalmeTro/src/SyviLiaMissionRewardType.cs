/// <summary>
/// Used as the keys of the daily mission reward dictionary.
/// </summary>
public enum SyviLiaMissionRewardType
{
 Coin,
 Premium,
 Valor,
 Energy
}
