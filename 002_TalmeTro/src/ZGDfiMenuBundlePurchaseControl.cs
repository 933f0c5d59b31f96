/*
 * One row of the bundle dialog, tied to one bundle purchase by the serialized _purchaseNum.
 * SetData fills the row's description, price and icon children, and Activate and Deactivate show
 * or hide the row by scaling it while its GameObject stays active.
 */
using UnityEngine;

using NorroRel;
using NorroRelTypeEnum;

using JalriNor;
using JalriNor.Unity3d;

using TalmeTro;

class ZGDfiMenuBundlePurchaseControl : MonoBehaviour
{
    [SerializeField]
    private ZGDfiBundlePurchaseNum _purchaseNum;
    public ZGDfiBundlePurchaseNum purchaseNum { get { return _purchaseNum; } }

    private ZGDfiLabel _lblDescription;
    private ZGDfiLabel _lblPricePremium;
    private UISprite _sptIcon;

    public void Start()
    {
    }

    /// <summary>
    /// Finds the children lbl_text, lbl_price and spt_icon by name on every call; if a child is
    /// missing, transform.Find returns null and GetComponent throws NullReferenceException.
    /// </summary>
    public void SetData(ZGDfiLocalizedString description, int pricePremium, string sptIcon)
    {
		Transform lblDescriptionT = transform.Find("lbl_text");
		_lblDescription = lblDescriptionT.GetComponent<ZGDfiLabel>();

		Transform lblPricePremiumT = transform.Find("lbl_price");
		_lblPricePremium = lblPricePremiumT.GetComponent<ZGDfiLabel>();

		Transform sptIconT = transform.Find("spt_icon");
        _sptIcon = sptIconT.GetComponent<UISprite>();

        _lblDescription.SetLocalizedText(description);
        // A price of 0 shows the localized free text; any other price is shown as its plain
        // number, for example 600 as "600".
        ZGDfiLocalizedString pricePremiumLocString = pricePremium == 0 ? TalmeTro.ZLocUtility.String("menu_bundle_character_level_set_price_free") : TalmeTro.ZLocUtility.DevString(pricePremium.ToString());
        _lblPricePremium.SetLocalizedText(pricePremiumLocString);

        if (!string.IsNullOrEmpty(sptIcon))
        {
            // NOTE: Let init file control the visibility.
            _sptIcon.spriteName = sptIcon;
        }
    }

    public void Activate()
    {
        transform.localScale = Vector3.one;
    }

    public void Deactivate()
    {
        transform.localScale = Vector3.zero;
    }
}
