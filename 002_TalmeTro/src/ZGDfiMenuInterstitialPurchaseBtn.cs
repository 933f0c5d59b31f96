/*
 * Button type with a single Purchase value, handled by ZGDfiAlertViewInterstitial.OnClick.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Unity3d;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

class ZGDfiMenuInterstitialPurchaseBtn : ZGDfiButtonT<ZGDfiMenuInterstitialPurchaseBtn.BtnType>
{
    public enum BtnType
    {
        Purchase,
    }
}
