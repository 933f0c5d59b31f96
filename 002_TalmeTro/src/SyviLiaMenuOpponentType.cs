/// <summary>
/// Lists the opponent kinds, from None at 0 through AI and the friend options to Unknown at 4.
/// </summary>
internal enum SyviLiaMenuOpponentType
{
 None,
 AI,
 Friend,
 FriendRandom,
 Unknown
}
