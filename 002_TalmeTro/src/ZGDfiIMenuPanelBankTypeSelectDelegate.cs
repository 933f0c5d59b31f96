/*
 * Receives the bank manage type chosen in its panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelBankTypeSelectDelegate
{
	void HandleBankManageTypeSelect(ZGDfiMenuBankManageType bankManageType);
}
