/// <summary>
/// League lifecycle states with explicit int backing.
/// </summary>
internal enum SyviLiaLeagueStateNum : int
{
 Idle,
 Active,
 Complete,
 Closed
}
