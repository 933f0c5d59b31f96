/*
 * Locks the ZGDfiButton on this object while the base monitor reports it hidden from the camera,
 * and unlocks it once visible.
 */
using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiGridCellBtnMonitor : ZGDfiGridCellBaseMonitor
{
    private ZGDfiButton _btn;

    protected override void DoStart()
    {
        _btn = GetComponent<ZGDfiButton>();
    }

    protected override void DoChangeLock(bool shouldLock)
    {
        _btn.isLocked = shouldLock;
    }
}
