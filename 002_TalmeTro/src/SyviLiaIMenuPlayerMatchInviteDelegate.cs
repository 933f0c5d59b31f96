/// <summary>
/// Declares a handler for sending a friend invite, taking the friend's data and a player type.
/// </summary>
internal interface SyviLiaIMenuPlayerMatchInviteDelegate
{
 void HandleFriendInviteSend(ZGDfiMenuDataPlayer dataFriend, ZGDfiMenuPlayerType playerType);
}
