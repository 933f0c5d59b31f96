/// <summary>
/// League states stored as int values: Idle 0, Active 1, Complete 2, Closed 3.
/// </summary>
internal enum ZGDfiLeagueStateNum : int
{
 Idle,
 Active,
 Complete,
 Closed
}
