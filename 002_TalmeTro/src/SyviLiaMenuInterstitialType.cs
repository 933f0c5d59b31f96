/// <summary>
/// Lists the menu interstitial kinds: Empty at 0, then the four characters, then DoubleXp1.
/// </summary>
public enum SyviLiaMenuInterstitialType
{
 Empty,
 Wolf,
 Grim,
 Vampire,
 Bigfoot,
 DoubleXp1
}
