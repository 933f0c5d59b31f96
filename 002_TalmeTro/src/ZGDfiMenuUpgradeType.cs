/// <summary>
/// Upgrade kinds Skill, Gear and Trait, then None for none.
/// </summary>
internal enum ZGDfiMenuUpgradeType
{
 Skill,
 Gear,
 Trait,
 None
}
