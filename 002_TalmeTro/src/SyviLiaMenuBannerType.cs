/// <summary>
/// Lists the menu banner kinds: Empty at 0, then the four characters, then the coin, XP and
/// free-coin entries.
/// </summary>
public enum SyviLiaMenuBannerType
{
 Empty,
 Wolf,
 Grim,
 Vampire,
 Bigfoot,
 CoinPack1,
 CoinPack2,
 DoubleXp1,
 AddFreeCoin
}
