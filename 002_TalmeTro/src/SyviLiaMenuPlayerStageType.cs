/// <summary>
/// Lists the menu player stages ArenaSelect and BoostSelect, with None last.
/// </summary>
internal enum SyviLiaMenuPlayerStageType
{
 ArenaSelect,
 BoostSelect,
 None
}
