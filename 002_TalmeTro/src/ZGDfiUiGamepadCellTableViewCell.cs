/*
 * Gamepad cell tied to a table view cell on the same object. It copies the cell's lock state and
 * lock changes, and moves gamepadCellPos along the mode's axis when the cell's index changes.
 */
using UnityEngine;


using JalriNor.UnityAux;

class ZGDfiUiGamepadCellTableViewCell : ZGDfiUiGamepadCellBase
{
	public ZGDfiTableView.TableViewMode mode = ZGDfiTableView.TableViewMode.Horizontal;

	ZGDfiTableViewCell _cell;

	protected override void DoAwake()
	{
		_cell = GetComponent<ZGDfiTableViewCell>();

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

	/// <summary>
	/// For example, Horizontal with index 4 and position (1,2) gives (4,2); Vertical gives (1,4).
	/// </summary>
	void OnIndexChange(int index)
	{
		switch (mode)
		{
		case ZGDfiTableView.TableViewMode.Horizontal:
			gamepadCellPos = new Vector2(index, gamepadCellPos.y);
			break;
		case ZGDfiTableView.TableViewMode.Vertical:
			gamepadCellPos = new Vector2(gamepadCellPos.x, index);
			break;
		}
	}
}
