/*
 * Mirrors the lock state of the ZGDfiTableViewCell on the same object into this grid cell, locking
 * in Awake if it is already locked and following eventLockChange afterwards.
 */
using JalriNor.Utility;

using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridCellTableViewCell : ZGDfiUiGridCellBase
{
    private ZGDfiTableViewCell _cell;

    protected override void DoAwake()
    {
        _cell = GetComponent<ZGDfiTableViewCell>();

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
