/*
 * Gamepad cell tied to the ZGDfiButton on the same object. It copies the button's lock state at
 * Awake and follows each later lock change.
 */
using UnityEngine;

using JalriNor.UnityAux;

class ZGDfiUiGamepadCellBtn : ZGDfiUiGamepadCellBase
{
	ZGDfiButton _button;

	protected override void DoAwake()
	{
		_button = GetComponent<ZGDfiButton>();

		if (_button.isLocked)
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
