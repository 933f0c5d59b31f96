/*
 * Gamepad cell tied to a picker view cell on the same object. It copies the cell's lock state and
 * lock changes, sends "OnClick" to its object when it gains focus, and keeps gamepadCellPos on the
 * cell's index.
 */
using UnityEngine;


using JalriNor.UnityAux;

class ZGDfiUiGamepadCellPickerViewCell : ZGDfiUiGamepadCellBase
{
	public ZGDfiPickerView.PickerViewMode mode = ZGDfiPickerView.PickerViewMode.Horizontal;

	ZGDfiPickerViewCell _cell;

	protected override void DoAwake()
	{
		_cell = GetComponent<ZGDfiPickerViewCell>();

		if (_cell.isLocked)
		{
			Lock();
		}

		_cell.eventLockChange += OnLockChange;
		_cell.eventIndexChange += OnIndexChange;
	}

	protected override void DoOnDestroy()
	{
		if (_cell != null)
		{
			_cell.eventLockChange -= OnLockChange;
			_cell.eventIndexChange -= OnIndexChange;
		}
	}

	protected override void OnFocusChange(bool shouldFocus)
	{
		if (shouldFocus)
		{
			gameObject.SendMessage("OnClick");
		}
	}

	/// <summary>
	/// The index replaces x in Horizontal mode and y in Vertical mode; for example, index 3 with
	/// position (0,2) gives (3,2) horizontally and (0,3) vertically.
	/// </summary>
	void OnIndexChange(int index)
	{
		switch (mode)
		{
		case ZGDfiPickerView.PickerViewMode.Horizontal:
			gamepadCellPos = new Vector2(index, gamepadCellPos.y);
			break;
		case ZGDfiPickerView.PickerViewMode.Vertical:
			gamepadCellPos = new Vector2(gamepadCellPos.x, index);
			break;
		}
	}
}
