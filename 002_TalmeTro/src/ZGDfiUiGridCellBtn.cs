/*
 * Mirrors the lock state of the ZGDfiButton on the same object: an already locked button locks the
 * cell in Awake, and later changes arrive through eventLockChange.
 */
using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridCellBtn : ZGDfiUiGridCellBase
{
    private ZGDfiButton _button;

    protected override void DoAwake()
    {
		_button = GetComponent<ZGDfiButton>();

        if(_button.isLocked)
        {
            Lock();
        }

        _button.eventLockChange += OnLockChange;
    }

    protected override void DoOnDestroy()
    {
        if (_button != null)
        {
            _button.eventLockChange -= OnLockChange;
        }
    }
}
