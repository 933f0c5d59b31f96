/// <summary>
/// Receives a request to send a friend invite to a player, with that player's type.
/// </summary>
internal interface ZGDfiIMenuPlayerSelectCellFriendInviteDelegate
{
 void HandleFriendInviteSend(ZGDfiMenuDataPlayer dataPlayer, ZGDfiMenuPlayerType playerType);
}
