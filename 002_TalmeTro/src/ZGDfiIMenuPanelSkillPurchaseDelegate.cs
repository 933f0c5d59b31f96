/*
 * Receives the ZGDfiDataSkill record the player chose to buy.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelSkillPurchaseDelegate
{
	void HandleSkillPurchase(ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill);
}
