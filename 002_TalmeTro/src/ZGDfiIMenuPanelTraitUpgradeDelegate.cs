/*
 * Receives the trait type the player chose to upgrade.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelTraitUpgradeDelegate
{
	void HandleTraitUpgrade(ZGDfiMenuTraitType traitType);
}
