/// <summary>
/// None is placed last after the three upgrade kinds.
/// </summary>
internal enum SyviLiaMenuUpgradeType
{
 Skill,
 Gear,
 Trait,
 None
}
