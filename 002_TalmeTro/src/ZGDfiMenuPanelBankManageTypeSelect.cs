/*
 * Drives a radio group of bank manage type triggers and forwards the user's choice to a delegate.
 * Awake resolves that delegate from goBankManageTypeSelectDelegate and reads the radio group on
 * the same object, so both must exist before any selection. The group asks OnTrySelectTriggerView
 * whether a trigger may be selected and reports changes to OnDidRadioGroupChangeSelection, which
 * tells the delegate only about real type changes.
 */
using System;
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelBankManageTypeSelect : MonoBehaviour,
                                                    ZGDfiIRadioGroupDelegate
{
    #region ZGDfiIRadioGroupDelegate

    public void OnTrySelectTriggerView(ZGDfiRadioGroup radioGroup, Int32 index, out Boolean shouldBeSelected) {
        ZGDfiMenuPanelBankManageTypeSelectTriggerView cell = radioGroup.triggers[index] as ZGDfiMenuPanelBankManageTypeSelectTriggerView;
        // Triggers of type None can never become selected.
        shouldBeSelected = (cell.triggerType != ZGDfiMenuBankManageType.None);
    }

    public void OnDidRadioGroupChangeSelection(ZGDfiRadioGroup radioGroup) {
        if (radioGroup.selectedTriggerView != null) {
            ZGDfiMenuPanelBankManageTypeSelectTriggerView triggerView = radioGroup.selectedTriggerView as ZGDfiMenuPanelBankManageTypeSelectTriggerView;
            // Choosing the type already reported does not call the delegate again.
            if (_friendManageType != triggerView.triggerType) {
                _friendManageType = triggerView.triggerType;
                _bankManageTypeSelectDelegate.HandleBankManageTypeSelect(_friendManageType);
            }
        }
        else {
            // Clearing the selection resets the stored type without telling the delegate, so the
            // next pick of the same type is reported again.
            _friendManageType = ZGDfiMenuBankManageType.None;
        }
    }

    #endregion ZGDfiIRadioGroupDelegate

    #region Exposed in Editor

    public GameObject goBankManageTypeSelectDelegate;

    #endregion Exposed in Editor

    #region Fields

    private ZGDfiRadioGroup _radioGroup;
    private ZGDfiIMenuPanelBankTypeSelectDelegate _bankManageTypeSelectDelegate;

    /// <summary>
    /// Last manage type reported to the delegate, or None after a deselect.
    /// </summary>
    private ZGDfiMenuBankManageType _friendManageType;

    #endregion Fields

    #region Public / Internal

    public void SelectBankManageType(ZGDfiMenuBankManageType bankManageType) {
        // Stays -1 when no trigger carries the requested type.
        Int32 selectedIndex = -1;
        for (Int32 ind = 0; ind < _radioGroup.triggers.Length; ++ind) {
            ZGDfiTriggerView triggerView = _radioGroup.triggers[ind];
            ZGDfiMenuPanelBankManageTypeSelectTriggerView cell = triggerView as ZGDfiMenuPanelBankManageTypeSelectTriggerView;
            if (cell.triggerType == bankManageType) {
                selectedIndex = ind;
                break;
            }
        }

        _radioGroup.SelectTriggerViewAtIndex(selectedIndex);
    }

    public void DeselectAll() {
        _radioGroup.DeselectAll();
    }

    #endregion Public / Internal

    #region Private / Protected

    public void Awake() {
        _bankManageTypeSelectDelegate = goBankManageTypeSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelBankTypeSelectDelegate>();
        _radioGroup = GetComponent<ZGDfiRadioGroup>();
    }

    #endregion Private / Protected
}
