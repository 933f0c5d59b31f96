/*
 * Turns a back input into an OnClick on this grid cell while the cell is unlocked.
 */
using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridBtnBackMonitorCell : ZGDfiUiGridBtnBackMonitorBase
{
    private ZGDfiUiGridCellBase _gridCell;

    protected override void DoStart()
    {
        _gridCell = GetComponent<ZGDfiUiGridCellBase>();
    }

    protected override bool HandleGamepadKeyDown()
    {
        // A locked cell returns false, leaving the shared timestamp untouched so another monitor
        // can still take the same press.
        bool isKeyProcessed = false;

        if (_gridCell.isLocked == false)
        {
            _gridCell.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            UICamera.selectedObject = null;
			isKeyProcessed = true;
        }

        return isKeyProcessed;
    }
}
