/*
 * Ties the isLocked flag of the ZGDfiPickerViewCell on this object to the camera visibility
 * changes the base monitor reports.
 */
using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiGridCellPickerViewCellMonitor : ZGDfiGridCellBaseMonitor
{
    private ZGDfiPickerViewCell _pickerViewCell;

    protected override void DoStart()
    {
        _pickerViewCell = GetComponent<ZGDfiPickerViewCell>();
    }

    protected override void DoChangeLock(bool shouldLock)
    {
        _pickerViewCell.isLocked = shouldLock;
    }
}
