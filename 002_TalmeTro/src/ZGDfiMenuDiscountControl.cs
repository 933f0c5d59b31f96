/*
 * Shows a discount as a percentage on the ZGDfiLabel of the child named "lbl_text", which is
 * looked up again on each SetData call; a discount of 25 displays as "25%".
 */
using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor.Skeleton;

/// <summary>
/// Menu discount control.
/// </summary>
internal class ZGDfiMenuDiscountControl : MonoBehaviour
{
    private ZGDfiLabel _lblDiscount;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
    }

    public void SetData(int discount)
    {
        Transform panelDiscount = this.transform.Find("lbl_text");
        this._lblDiscount = panelDiscount.GetComponent<ZGDfiLabel>();
        this._lblDiscount.text = string.Format("{0}%", discount);
    }
}
