/*
 * Button type whose Cancel and Purchase values are handled by ZGDfiAlertViewBundle.OnClick.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Unity3d;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

class ZGDfiMenuBundlePurchaseBtn : ZGDfiButtonT<ZGDfiMenuBundlePurchaseBtn.BtnType>
{
    public enum BtnType
    {
        Cancel,
        Purchase,
    }
}
