/*
 * Button whose type selects Add or Find in ZGDfiAlertViewPlayerFind.OnClick.
 */
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelPlayerFindBtn : ZGDfiButtonT<ZGDfiMenuPanelPlayerFindBtn.BtnType>
{
    public enum BtnType
    {
        Add,
        Find
    }
}
