/// <summary>
/// Three premium packs indexed from zero, then None for no pack.
/// </summary>
internal enum ZGDfiMenuPremiumPackType : int
{
 PremiumPack0,
 PremiumPack1,
 PremiumPack2,
 None
}
