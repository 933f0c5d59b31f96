/*
 * Shows a premium price on the ZGDfiLabel of the child "lbl_text", which is found again on each
 * SetPrice call.
 */
using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor.Skeleton;

/// <summary>
/// Menu price premium control.
/// </summary>
internal class ZGDfiMenuPricePremiumControl : MonoBehaviour
{
    private ZGDfiLabel _lblPricePremium;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
    }

    public void SetPrice(int pricePremium)
    {
        Transform panelPrice = this.transform.Find("lbl_text");
        this._lblPricePremium = panelPrice.GetComponent<ZGDfiLabel>();
        // A price of 0 shows the localised "free" string instead of the digit; any other value,
        // negatives included, is shown with int.ToString.
        string pricePremiumString = pricePremium == 0 ? ZLocUtility.String("menu_bundle_character_level_set_price_free").text : pricePremium.ToString();
        this._lblPricePremium.text = pricePremiumString;
    }
}
