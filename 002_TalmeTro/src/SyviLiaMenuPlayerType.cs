/// <summary>
/// Lists the player slots. PlayerUnknown is 0, so Player0 through Player3 take the values 1 to 4.
/// </summary>
internal enum SyviLiaMenuPlayerType
{
 PlayerUnknown,
 Player0,
 Player1,
 Player2,
 Player3
}
