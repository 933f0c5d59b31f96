/*
 * Writes an already formatted price string, unchanged, to the ZGDfiLabel on the child named
 * "lbl_text". The child and its label are found again on every SetPrice call.
 */
using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor.Skeleton;

/// <summary>
/// Menu price currency control.
/// </summary>
internal class ZGDfiMenuPriceCurrencyControl : MonoBehaviour
{
    private ZGDfiLabel _lblPriceCurrency;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
    }

    public void SetPrice(string priceCurrency)
    {
        Transform panelPrice = this.transform.Find("lbl_text");
        this._lblPriceCurrency = panelPrice.GetComponent<ZGDfiLabel>();
        this._lblPriceCurrency.text = string.Format("{0}", priceCurrency);
    }
}
