/*
 * Receives one callback with the purchase outcome, true when the item was purchased.
 */
using UnityEngine;

internal interface ZGDfiIBundlePurchaseDelegate
{
	void HandlePurchase(bool isPurchased);
}
