/// <summary>
/// Mission reward kinds: Coin, Premium, Valor and Energy.
/// </summary>
public enum ZGDfiMissionRewardType
{
 Coin,
 Premium,
 Valor,
 Energy
}
