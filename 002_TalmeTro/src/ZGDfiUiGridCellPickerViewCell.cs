/*
 * Grid cell that mirrors the lock state of a ZGDfiPickerViewCell and clicks itself whenever it
 * gains focus.
 */
using JalriNor.Utility;

using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridCellPickerViewCell : ZGDfiUiGridCellBase
{
    private ZGDfiPickerViewCell _cell;

    protected override void DoAwake()
    {
        _cell = GetComponent<ZGDfiPickerViewCell>();

        if (_cell.isLocked)
        {
            Lock();
        }

        _cell.eventLockChange += OnLockChange;
        _cell.eventSelectionChange += OnSelectionChange;
    }

    protected override void DoOnDestroy()
    {
        if (_cell != null)
        {
            _cell.eventLockChange -= OnLockChange;
            _cell.eventSelectionChange -= OnSelectionChange;
        }
    }

    protected override void OnFocusChange(bool shouldFocus)
    {
        if (shouldFocus)
        {
            // Sent on each gain of focus; RequireReceiver makes Unity log an error if nothing on
            // this object handles OnClick.
            SendMessage("OnClick", SendMessageOptions.RequireReceiver);
        }
    }

    private void OnSelectionChange(bool isSelected)
    {
    }
}
