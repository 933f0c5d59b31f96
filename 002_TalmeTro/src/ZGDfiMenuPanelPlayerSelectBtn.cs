/*
 * Declares a button keyed by BtnType, whose only value is Purchase.
 */
using UnityEngine;

internal class ZGDfiMenuPanelPlayerSelectBtn
    : ZGDfiButtonT<ZGDfiMenuPanelPlayerSelectBtn.BtnType>
{
    public enum BtnType
    {
        Purchase,
    }
}
