/*
 * Receives the type of the menu banner that was clicked.
 */
using UnityEngine;

internal interface ZGDfiIMenuBannerPurchaseDelegate
{
	void HandleBannerClick(ZGDfiMenuBannerType bannerType);
}
