/*
 * Keeps this grid cell's lock in step with the ZGDfi2DTableViewCell on the same object, copying an
 * existing lock in Awake and then following eventLockChange until destroyed.
 */
using JalriNor.Utility;

using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridCell2DTableViewCell : ZGDfiUiGridCellBase
{
    private ZGDfi2DTableViewCell _cell;

    protected override void DoAwake()
    {
        _cell = GetComponent<ZGDfi2DTableViewCell>();

        if (_cell.isLocked)
        {
            Lock();
        }

        _cell.eventLockChange += OnLockChange;
    }

    protected override void DoOnDestroy()
    {
        if (_cell != null)
        {
            _cell.eventLockChange -= OnLockChange;
        }
    }
}
