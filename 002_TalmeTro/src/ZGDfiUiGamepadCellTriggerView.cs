/*
 * Gamepad cell tied to the ZGDfiTriggerView on the same object. It copies the view's lock state at
 * Awake and follows each lock change.
 */
using UnityEngine;

using JalriNor.UnityAux;

class ZGDfiUiGamepadCellTriggerView : ZGDfiUiGamepadCellBase
{
	ZGDfiTriggerView _triggerView;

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
