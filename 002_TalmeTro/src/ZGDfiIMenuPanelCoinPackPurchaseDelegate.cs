/*
 * Receives the coin pack type the player chose to buy.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelCoinPackPurchaseDelegate
{
	void HandlePackPurchase(ZGDfiMenuCoinPackType coinPackType);
}
