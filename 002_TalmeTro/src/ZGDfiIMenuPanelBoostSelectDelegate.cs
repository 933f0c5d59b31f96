/*
 * Receives the DataBoost entry chosen in the boost select panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelBoostSelectDelegate
{
	void HandleBoostSelect(ZGDfiMenuDataStorageBoost.DataBoost dataBoost);
}
