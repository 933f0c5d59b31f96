/// <summary>
/// Lists the upgrade arrow shapes, with None last at the value 8.
/// </summary>
internal enum SyviLiaMenuPanelSkillUpgradeArrowType
{
 Up,
 Down,
 Right,
 LongRight,
 UpRight,
 DownRight,
 LongUp,
 LongDown,
 None
}
