/// <summary>
/// Three coin packs indexed from zero, then None for no pack.
/// </summary>
internal enum ZGDfiMenuCoinPackType : int
{
 CoinPack0,
 CoinPack1,
 CoinPack2,
 None
}
