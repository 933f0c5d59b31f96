/*
 * Receives the premium pack type the player chose to buy.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelPremiumPackPurchaseDelegate
{
	void HandlePackPurchase(ZGDfiMenuPremiumPackType coinPackType);
}
