/*
 * One boost offer cell that shows a localized title and a premium price taken from a double-XP
 * data entry. Its doubleXpType field picks which entry the listener gives it.
 */
using UnityEngine;

internal class ZGDfiMenuXpBoostCell : MonoBehaviour {
	private ZGDfiLabel _lblTitle;
	private ZGDfiLabel _lblPrice;
	private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;

	/// <summary>
	/// Left at None unless set on the component, and read by the listener as the lookup key.
	/// </summary>
	public ZGDfiDoubleXpType doubleXpType = ZGDfiDoubleXpType.None;

	public void Awake() {
		Transform lblTitleTransform = transform.Find("lbl_title");
		_lblTitle = lblTitleTransform.GetComponent<ZGDfiLabel>();

		Transform lblPriceTransform = transform.Find("lbl_price");
		_lblPrice = lblPriceTransform.GetComponent<ZGDfiLabel>();

		_dataStoragePurchase = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
	}

	/// <summary>
	/// Needs Awake to have found both labels first. The price is an integer, shown as its decimal
	/// text.
	/// </summary>
	public void SetData(ZGDfiMenuDataStorageDoubleXp.DataDoubleXp data) {
		_lblTitle.SetLocalizedText(TalmeTro.ZLocUtility.String(data.GetValue<string>(TalmeTro.ZDataKey.doubleXpDescriptionKey)));
		_lblPrice.SetLocalizedText(TalmeTro.ZLocUtility.DevString(data.GetValue<int>(TalmeTro.ZDataKey.doubleXpPricePremium).ToString()));
	}
}
