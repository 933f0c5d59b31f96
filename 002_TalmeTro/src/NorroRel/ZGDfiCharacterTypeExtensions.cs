namespace NorroRel
{
    /// <summary>
    /// The banner and interstitial of each character carry the character's name.
    /// </summary>
    public static class ZGDfiCharacterTypeExtensions
    {
        public static ZGDfiMenuBannerType ToBannerCharacterType(ZCharacterType characterType)
        {
            return (ZGDfiMenuBannerType)System.Enum.Parse(typeof(ZGDfiMenuBannerType), characterType.ToString());
        }

        public static ZGDfiMenuInterstitialType ToInterstitialCharacterType(ZCharacterType characterType)
        {
            return (ZGDfiMenuInterstitialType)System.Enum.Parse(typeof(ZGDfiMenuInterstitialType), characterType.ToString());
        }
    }
}
