/*
 * Sets the price text on a child purchase button's label, passing the local currency price as a
 * developer string.
 */
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPriceCurrencyBtnControl : MonoBehaviour
{
	private ZGDfiLabel _lblText;

	public void Start()
	{
	}

	public void SetPriceLocalCurrency(string priceLocalCurrency)
	{
		var lblPrice = transform.Find("btn_purchase/label");
		_lblText = lblPrice.GetComponent<ZGDfiLabel>();
		_lblText.SetLocalizedText(TalmeTro.ZLocUtility.DevString(priceLocalCurrency));
	}
}
