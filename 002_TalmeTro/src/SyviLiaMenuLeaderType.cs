/// <summary>
/// Lists the leader kinds None, Global and Friend, with values from 0 to 2.
/// </summary>
internal enum SyviLiaMenuLeaderType
{
 None,
 Global,
 Friend
}
