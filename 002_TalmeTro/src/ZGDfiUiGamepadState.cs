/*
 * One layer of gamepad UI navigation. It holds the registered cells, the unlocked subset and a
 * cursor object that focuses one of them. While unlocked, gamepad module events move or press the
 * cursor. Locking detaches from input, pushes focus and locks every cell; unlocking reverses these
 * steps and picks a new focus if needed. Initialised cells enter and leave the unlocked set
 * through their own lock callbacks.
 */
using UnityEngine;

using System.Collections.Generic;
using JalriNor.Model;
using JalriNor.Skeleton;

class ZGDfiUiGamepadState
{
	// ++++++++++++++++++++++++++++++++++++++++
	// Fields
	// ++++++++++++++++++++++++++++++++++++++++

	ZGDfiIUiGamepadModule _gamepadModule;
	ZGDfiCursor _cursor;

	ZLockerSemaphore _locker = new ZLockerSemaphore();

	HashSet<ZGDfiUiGamepadCellBase> _allCells = new HashSet<ZGDfiUiGamepadCellBase>();
	/// <summary>
	/// Subset of _allCells not locked; cursor moves and setups are given this set.
	/// </summary>
	HashSet<ZGDfiUiGamepadCellBase> _unlockedCells = new HashSet<ZGDfiUiGamepadCellBase>();

	public ZGDfiUiGamepadState(ZGDfiIUiGamepadModule gamepadModule)
	{
		_gamepadModule = gamepadModule;
		_cursor = CreateCursor();

		AttachToGamepadEvents();
	}

	public HashSet<ZGDfiUiGamepadCellBase> unlockedCells {
		get { return _unlockedCells; } 
	}

	public bool isLocked
	{
		get { return _locker.isLocked; }
	}

	bool hasGamepads
	{
		// True when the module reports at least one active player id.
		get { return _gamepadModule.playersIndeces.Length > 0; }
	}

	public void RegisterCell(ZGDfiUiGamepadCellBase cell)
	{
		_allCells.Add(cell);

		// A cell joining a locked state is locked too, matching what DoLock did to existing cells;
		// UnregisterCell releases that lock.
		if (isLocked)
		{
			cell.Lock();
		}

		if (!cell.isLocked)
		{
			AddCellToUnlocked(cell);
		}
	}

	public void UnregisterCell(ZGDfiUiGamepadCellBase cell)
	{
		// The cell leaves the unlocked set first, so focus can move off it before it leaves
		// _allCells.
		if (!cell.isLocked)
		{
			RemoveCellFromUnlocked(cell);
		}

		_allCells.Remove(cell);

		if (isLocked)
		{
			cell.Unlock();
		}
	}

	public void AddCellToUnlocked(ZGDfiUiGamepadCellBase cell)
	{
		_unlockedCells.Add(cell);
		// A new unlocked cell takes focus only when nothing is focused and a gamepad is active.
		if (_cursor.focusedCell == null && hasGamepads)
		{
			_cursor.SetFocus(cell);
		}
	}

	public void RemoveCellFromUnlocked(ZGDfiUiGamepadCellBase cell)
	{
		_unlockedCells.Remove(cell);

		if (_cursor.focusedCell == cell)
		{
			// When the focused cell leaves, focus is cleared if no candidates or no gamepads
			// remain.
			if (_unlockedCells.Count == 0 || !hasGamepads)
			{
				_cursor.SetFocus(null);
			}
			else if (hasGamepads)
			{
				// With cells left and a gamepad active, focus moves on; with no gamepad, focus is
				// cleared and set again when a gamepad is added.
				_cursor.Setup(_unlockedCells);
			}
		}
	}

	public void Lock()
	{
		_locker.Lock(DoLock);
	}

	public void Unlock()
	{
		_locker.Unlock(DoUnlock);
	}

	public void TryResetupCursor()
	{
		// Re-picks focus only when unlocked, with candidates and an active gamepad.
		if (!isLocked && _unlockedCells.Count > 0 && hasGamepads)
		{
			_cursor.Setup(_unlockedCells);
		}
	}

	void DoLock()
	{
		// Input is detached first, so key events cannot reach the cursor while focus and cells
		// change.
		DetachFromGamepadEvents();

		// Pairs with PopFocus in DoUnlock.
		_cursor.PushFocus(null);

		foreach (var cell in _allCells)
		{
			// Each initialised cell's lock callback removes it from _unlockedCells.
			cell.Lock();
		}
	}

	void DoUnlock()
	{
		foreach (var cell in _allCells)
		{
			// Cells are unlocked first, so their callbacks refill _unlockedCells before the focus
			// is popped and checked.
			cell.Unlock();
		}

		_cursor.PopFocus();

		// check if we should keep current focused cell
		if (_cursor.focusedCell != null && _cursor.focusedCell.isLocked)
		{
			// A popped focus on a cell still locked, for example by its own control, is dropped.
			_cursor.SetFocus(null);
		}

		// check if we should find a new focus
		if (_cursor.focusedCell == null && _unlockedCells.Count > 0 && hasGamepads)
		{
			_cursor.Setup(_unlockedCells);
		}

		AttachToGamepadEvents();
	}

	ZGDfiCursor CreateCursor()
	{
		// Each state creates its own cursor from the gamepad_cursor resource, kept across scene
		// loads.
		GameObject go = GameObject.Instantiate(Resources.Load("gamepad_cursor")) as GameObject;
		GameObject.DontDestroyOnLoad(go);
		ZGDfiCursor cursor = go.GetComponent<ZGDfiCursor>();

		return cursor;
	}

	void DestroyCursor(ZGDfiCursor cursor)
	{
		GameObject.Destroy(cursor.gameObject);
	}

	void AttachToGamepadEvents()
	{
		// Subscribed in the constructor and in each DoUnlock; DoLock unsubscribes, so the state
		// listens only while unlocked.
		_gamepadModule.eventGamepadAdd += OnGamepadAdd;
		_gamepadModule.eventGamepadRemove += OnGamepadRemove;
		_gamepadModule.eventGamepadKeyDown += OnGamepadKeyDown;
	}
	
	void DetachFromGamepadEvents()
	{
		_gamepadModule.eventGamepadAdd -= OnGamepadAdd;
		_gamepadModule.eventGamepadRemove -= OnGamepadRemove;
		_gamepadModule.eventGamepadKeyDown -= OnGamepadKeyDown;
	}

	void OnGamepadKeyDown(int gamepadId, int gamepadKeyCode)
	{
		// Keys are ignored while locked or with nothing focused; direction keys move within the
		// unlocked cells, and select presses the focused cell.
		if (!isLocked && _cursor.focusedCell != null)
		{
			if (ZGDfiGamepadKeyUtility.IsDirQuadKey(gamepadKeyCode))
			{
				var dirQuad = ZGDfiGamepadKeyUtility.ToDirQuad(gamepadKeyCode);
				_cursor.Move(dirQuad, _unlockedCells);
			}
			else if (gamepadKeyCode == (int)ZGDfiGamepadKeyCode.select)
			{
				_cursor.Press();
			}
		}
	}

	void OnGamepadAdd(int gamepadId)
	{
		// Adding a pad sets up focus only if none exists and candidates remain.
		if (!isLocked && _cursor.focusedCell == null && _unlockedCells.Count > 0)
		{
			_cursor.Setup(_unlockedCells);
		}
	}

	void OnGamepadRemove(int gamepadId)
	{
		// Focus is cleared only once the last active pad is gone.
		if (!isLocked && !hasGamepads)
		{
			_cursor.SetFocus(null);
		}
	}
}
