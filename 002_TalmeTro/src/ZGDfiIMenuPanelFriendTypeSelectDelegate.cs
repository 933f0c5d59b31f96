/*
 * Receives the friend manage type chosen in its panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelFriendTypeSelectDelegate
{
	void HandleFriendManageTypeSelect(ZGDfiMenuFriendManageType friendManageType);
}
