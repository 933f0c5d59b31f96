/*
 * Shows a one-time purchase entry as either a purchasable button or a purchased marker, and passes
 * the price text to the price control.
 */
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuOneTimePurchaseControl : MonoBehaviour
{
	public ZGDfiButton btnPurchase;
	public Transform trContainerPurchased;
	public ZGDfiMenuPriceCurrencyControl priceCurrency;


	public void Start()
	{
	}

	public void SetData(bool isPurchased, string priceLocalCurrency)
	{
		const bool isPuchasedState = true;
		ChangeBtnPurchaseState(!isPurchased);
		trContainerPurchased.gameObject.SetActive(isPurchased == isPuchasedState);
		priceCurrency.SetPrice(priceLocalCurrency);
	}


	private void ChangeBtnPurchaseState(bool isActive)
	{
		// Locking and hiding always happen together, so a hidden button is also locked.
		btnPurchase.isLocked = !isActive;
		btnPurchase.gameObject.SetActive(isActive);
	}
}
