/// <summary>
/// Eleven bundles, with ordinals 0 to 10, ordered in groups by chain name.
/// </summary>
public enum ZGDfiBundleNum
{
    BundleStarter1,
    BundleStarter2,
    BundleStarter3,
    BundleNewSkill1,
    BundleNewSkill2,
    BundleLowEnergy1,
    BundleLooser1,
    BundlePro1,
    BundlePro2,
    BundleDoubleCoin1,
    BundleFullGame1
}
