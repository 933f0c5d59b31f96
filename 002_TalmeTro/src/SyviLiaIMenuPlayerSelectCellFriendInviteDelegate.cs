/// <summary>
/// Raised by a friend cell when its invite action fires for a given seat.
/// </summary>
internal interface SyviLiaIMenuPlayerSelectCellFriendInviteDelegate
{
 void HandleFriendInviteSend(SyviLiaMenuDataPlayer dataPlayer, SyviLiaMenuPlayerType playerType);
}
