/*
 * Mirrors the lock state of the ZGDfiTriggerView on the same object into this grid cell: it is
 * locked in Awake if already locked, then kept in step through eventLockChange.
 */
using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridCellTriggerView : ZGDfiUiGridCellBase
{
    private ZGDfiTriggerView _triggerView;

    protected override void DoAwake()
    {
        _triggerView = GetComponent<ZGDfiTriggerView>();

        if (_triggerView.isLocked)
        {
            Lock();
        }

        _triggerView.eventLockChange += OnLockChange;
    }

    protected override void DoOnDestroy()
    {
        if (_triggerView != null)
        {
            _triggerView.eventLockChange -= OnLockChange;
        }
    }
}
