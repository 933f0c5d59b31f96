/*
 * Holds one grid UI layer's registered cells, its cursors and its lock state, and turns gamepad
 * events into cursor focus changes, moves and presses. Each state owns a common cursor plus one
 * cursor per player, and the mode decides which set is active: the common one in Single and Idle,
 * the per-player ones in Multiply. Registered cells that are not locked are mirrored into an
 * unlocked set that cursors may focus. Locking detaches the gamepad handlers, saves each active
 * cursor's focus and locks every cell. Unlocking reverses this, restores or re-sets focus and
 * reattaches the handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Model;
using JalriNor.Skeleton;


[Serializable]
internal class ZGDfiUiGridState {
    /// <summary>
    /// This is the key of the common cursor in the cursor table; int.MaxValue keeps it from
    /// colliding with player indices 0 to 3.
    /// </summary>
    private const int _cursorCommonId = int.MaxValue;

    private ZGDfiIUiGamepadModule _gamepadModule;
    private ZGDfiCursorMode _mode;
    private ZLockerSemaphore _locker = new ZLockerSemaphore();
    private HashSet<ZGDfiUiGridCellBase> _allCells = new HashSet<ZGDfiUiGridCellBase>();
    private HashSet<ZGDfiUiGridCellBase> _unlockedCells = new HashSet<ZGDfiUiGridCellBase>();
    private Dictionary<int, ZGDfiCursor> _cursors = new Dictionary<int, ZGDfiCursor>();
    [SerializeField]
    private Dictionary<ZDirQuad, Func<Vector2, bool>> _moveRestrictions = new Dictionary<ZDirQuad, Func<Vector2, bool>>();
    private int _messageSenderIndex = ZGDfiUiGridManager.playerIndexNone;
    /// <summary>
    /// Only player indices 0 to 3 have cursor numbers, and any other index throws
    /// KeyNotFoundException when a cursor is created for it.
    /// </summary>
    private Dictionary<int, ZGDfiCursorNum> _playerIdsToCursorNums = new Dictionary<int, ZGDfiCursorNum>();

    public HashSet<ZGDfiUiGridCellBase> unlockedCells {
        get { return _unlockedCells; }
    }

    public bool isLocked {
        get { return _locker.isLocked; }
    }

    public bool hasGamepads {
        get { return _gamepadModule.playersIndeces.Length > 0; }
    }

    public int[] playersIndeces {
        get { return _gamepadModule.playersIndeces; }
    }

    public int messageSenderIndex {
        get { return _messageSenderIndex; }
        set { _messageSenderIndex = value; }
    }



    public ZGDfiUiGridState(ZGDfiIUiGamepadModule gamepadModule) {
        _playerIdsToCursorNums.Add(0, ZGDfiCursorNum.Cursor0);
        _playerIdsToCursorNums.Add(1, ZGDfiCursorNum.Cursor1);
        _playerIdsToCursorNums.Add(2, ZGDfiCursorNum.Cursor2);
        _playerIdsToCursorNums.Add(3, ZGDfiCursorNum.Cursor3);
        _gamepadModule = gamepadModule;

        AddCursor(_cursorCommonId, ZGDfiCursorNum.CursorCommon);

        if(gamepadModule.playersIndeces != null) {
            foreach (int playerIndex in gamepadModule.playersIndeces) {
                ZGDfiCursorNum cursorNum = this.GetCursorNumForPlayerIndex(playerIndex);
                AddCursor(playerIndex, cursorNum);
            }            
        }

        // Single mode leaves only the common cursor active; player cursors exist but stay inactive
        // until Multiply is chosen.
        TryChangeMode(ZGDfiCursorMode.Single);
        // A new state listens to gamepad events at once, and PushUiState locks the state below it,
        // so only the top one reacts.
        AttachToGamepadEvents();
    }

    public void RegisterCell(ZGDfiUiGridCellBase cell) {
        _allCells.Add(cell);

        // A cell registered while the state is locked is locked to match the other cells, and so
        // is not put into the unlocked set.
        if(this.isLocked) {
            cell.Lock();
        }

        if(!cell.isLocked) {
            AddCellToUnlocked(cell);
        }
    }

    public void UnregisterCell(ZGDfiUiGridCellBase cell) {
        if(!cell.isLocked) {
            RemoveCellFromUnlocked(cell);
        }

        _allCells.Remove(cell);

        // Undoes the lock that RegisterCell or DoLock placed on the cell while the state was
        // locked.
        if(this.isLocked) {
            cell.Unlock();
        }
    }

    public void AddCellToUnlocked(ZGDfiUiGridCellBase cell) {
        _unlockedCells.Add(cell);

        var cursors = GetCursorsActive();
        foreach(var cursor in cursors) {
            // The first unlocked cell to arrive becomes the focus of every active cursor that has
            // none, provided a gamepad is connected.
            if(cursor.focusedCell == null && this.hasGamepads) {
                cursor.SetFocus(cell);
            }
        }
    }

    public void RemoveCellFromUnlocked(ZGDfiUiGridCellBase cell) {
        _unlockedCells.Remove(cell);

        var cursors = GetCursorsActive();
        foreach(var cursor in cursors) {
            if(cursor.focusedCell == cell) {
                // If the focused cell leaves and no unlocked cells or no gamepads remain, focus is
                // cleared; otherwise the cursor is set up again on the cells that are left.
                if(_unlockedCells.Count == 0 || !this.hasGamepads) {
                    cursor.SetFocus(null);
                } else if(this.hasGamepads) {
                    cursor.Setup(_unlockedCells);
                }
            }
        }
    }

    public void Lock() {
        _locker.Lock(DoLock);
    }

    public void Unlock() {
        _locker.Unlock(DoUnlock);
    }

    public void TryResetupCursor() {
        var cursors = GetCursorsActive();
        foreach(var cursor in cursors) {
            // The test does not depend on the cursor: with the state unlocked, cells available and
            // a gamepad present, every active cursor is set up again.
            if(!this.isLocked && _unlockedCells.Count > 0 && this.hasGamepads) {                
                cursor.Setup(_unlockedCells);
            }
        }
    }

    public void AddMoveRestriction(ZDirQuad dirQuad, Func<Vector2, bool> moveRestiction) {
        // Dictionary.Add throws ArgumentException if a rule for this direction already exists,
        // while removing an absent direction does nothing.
        _moveRestrictions.Add(dirQuad, moveRestiction);
    }

    public void RemoveMoveRestriction(ZDirQuad dirQuad) {
        _moveRestrictions.Remove(dirQuad);
    }

    public void TryChangeMode(ZGDfiCursorMode mode) {
        _mode = mode;
        UpdateCursors();
    }

    public List<int> GetActiveCursorsIndeces() {
        var result = new List<int>();

        var activeCursors = GetCursorsActive();
        foreach(var activeCursor in activeCursors) {
            result.Add(activeCursor.id);
        }

        return result;
    }

    public ZGDfiCursorNum GetCursorNum(int cursorId) {
        var cursorNum = ZGDfiCursorNum.CursorCommon;

        if(_cursors.ContainsKey(cursorId)) {
            cursorNum = _cursors[cursorId].cursorNum;
        }

        return cursorNum;
    }

    public void SyncCursorsStates() {
        // Only adds cursors for players that lack one; cursors of players who have left are kept.
        foreach(int id in _gamepadModule.playersIndeces) {
            if(!_cursors.ContainsKey(id)) {
                DoCursorAdd(id);
            }
        }

    }

    private void DoLock() {
        // Detaching first means gamepad input and joins are ignored while the state is locked.
        DetachFromGamepadEvents();

        var cursors = GetCursorsActive();
        foreach(var cursor in cursors) {
            // Pushing a null focus saves the current one for PopFocus in DoUnlock.
            cursor.PushFocus(null);
        }

        foreach(var cell in _allCells) {
            cell.Lock();
        }

        UpdateCursors();
    }

    private void DoUnlock() {
        foreach(var cell in _allCells) {
            cell.Unlock();
        }

        UpdateCursors();

        var cursors = GetCursorsActive();
        foreach(var cursor in cursors) {
            cursor.PopFocus();

            // The restored cell may have been locked in the meantime. Focus is then cleared and
            // falls back to a fresh Setup if cells and a gamepad exist.
            if(cursor.focusedCell != null && cursor.focusedCell.isLocked) {
                cursor.SetFocus(null);
            }

            if(cursor.focusedCell == null && _unlockedCells.Count > 0 && this.hasGamepads) {
                cursor.Setup(_unlockedCells);
            }
        }

        AttachToGamepadEvents();
    }

    public void UnparentCursors() {
        foreach(var cursor in _cursors.Values) {
            cursor.SetFocus(null);
        }
    }

    private static ZGDfiCursor CreateCursor() {
        // Each cursor is a new instance of the gamepad_cursor prefab from Resources and is kept
        // across scene loads; only RemoveCursor destroys it.
        var obj = (GameObject)GameObject.Instantiate(Resources.Load("gamepad_cursor"));
        GameObject.DontDestroyOnLoad(obj);

        var result = obj.GetComponent<ZGDfiCursor>();
        return result;
    }

    private void AttachToGamepadEvents() {
        _gamepadModule.eventGamepadAdd += OnGamepadAdd;
        _gamepadModule.eventGamepadRemove += OnGamepadRemove;
        _gamepadModule.eventGamepadKeyDown += OnGamepadKeyDown;
    }

    private void DetachFromGamepadEvents() {
        _gamepadModule.eventGamepadAdd -= OnGamepadAdd;
        _gamepadModule.eventGamepadRemove -= OnGamepadRemove;
        _gamepadModule.eventGamepadKeyDown -= OnGamepadKeyDown;
    }

    private void OnGamepadKeyDown(int gamepadId, int gamepadKeyCode) {
        var cursor = GetCursorActiveForId(gamepadId);

        // Input is dropped while the state is locked or when the cursor has no focus; in Idle mode
        // no cursor is returned, so nothing happens.
        if(!isLocked && cursor != null && cursor.focusedCell != null) {
            if(ZGDfiGamepadKeyUtility.IsDirQuadKey(gamepadKeyCode)) {
                var dirQuad = ZGDfiGamepadKeyUtility.ToDirQuad(gamepadKeyCode);

                cursor.Move(dirQuad, _unlockedCells, _moveRestrictions);
            } else if(gamepadKeyCode == 0 || gamepadKeyCode == 16) {
                cursor.Press();
            }
        }
    }

    private void OnGamepadAdd(int gamepadId) {
        // The keyboard module marks a pad active before raising this event, so the limit is
        // compared with the count that already includes the new pad. A pad that already has a
        // cursor is ignored.
        if(((playersIndeces != null) && playersIndeces.Length > TalmeTro.ZConst.maxSlotsCount) || _cursors.ContainsKey(gamepadId)) {
            return;
        }

        DoCursorAdd(gamepadId);

        ZGDfiUiGridManager.sharedInstance.eventGamepadAdd(gamepadId);
    }

    private void OnGamepadRemove(int gamepadId) {
        // When the module reports players, a pad without a cursor is ignored, which also keeps
        // RemoveCursor from throwing on a missing key.
        if((playersIndeces != null) && !_cursors.ContainsKey(gamepadId)) {
            return;
        }

        DoCursorRemove(gamepadId);

        ZGDfiUiGridManager.sharedInstance.eventGamepadRemove(gamepadId);
    }

    private void AddCursor(int cursorId, ZGDfiCursorNum cursorNum) {
        var cursor = CreateCursor();
        cursor.Init(this, cursorId, cursorNum);

        _cursors.Add(cursorId, cursor);
    }

    private void RemoveCursor(int cursorId) {
        var cursor = _cursors[cursorId];

        _cursors.Remove(cursorId);

        GameObject.Destroy(cursor.gameObject);
    }

    private ZGDfiCursor GetCursorActiveForId(int cursorId) {
        ZGDfiCursor cursor = null;

        switch (_mode)
        {
            case ZGDfiCursorMode.Single:
                // Single routes every pad to the common cursor. Multiply looks up the pad's own
                // cursor and throws KeyNotFoundException if it has none.
                cursor = _cursors[_cursorCommonId];
                break;
            case ZGDfiCursorMode.Multiply:
                cursor = _cursors[cursorId];
                break;
        }

        return cursor;
    }

    private void UpdateCursors() {
        // Example: in Multiply the common cursor is switched off and every player cursor on, while
        // Single and Idle do the reverse.
        bool isCursorCommonActive = ShouldActivateCursorCommon(_mode);

        foreach(var key in _cursors.Keys) {
            if(key.Equals(_cursorCommonId)) {
                continue;
            } else {
                var cursor = _cursors[key];
                cursor.isActive = !isCursorCommonActive;
            }
        }

        _cursors[_cursorCommonId].isActive = isCursorCommonActive;
    }

    private IEnumerable<ZGDfiCursor> GetCursorsActive() {
        var result = new List<ZGDfiCursor>();

        foreach(var key in _cursors.Keys) {
            if(_cursors[key].isActive) {
                result.Add(_cursors[key]);
            }
        }

        return result;
    }

    private bool ShouldActivateCursorCommon(ZGDfiCursorMode mode) {
        bool result;

        switch(mode)
        {
            case ZGDfiCursorMode.Single:
                result = true;
                break;
            case ZGDfiCursorMode.Multiply:
                result = false;
                break;
            case ZGDfiCursorMode.Idle:
                result = true;
                break;
            default:
                result = true;
                break;
        }

        return result;
    }

    private ZGDfiCursorNum GetCursorNumForPlayerIndex(int playerIndex) {
        ZGDfiCursorNum result = ZGDfiCursorNum.Cursor0;

        result = _playerIdsToCursorNums[playerIndex];

        return result;
    }

    private void DoCursorAdd(int playerIndex) {
        ZGDfiCursorNum cursorNum = this.GetCursorNumForPlayerIndex(playerIndex);
        AddCursor(playerIndex, cursorNum);

        // Sets the new cursor's active flag to match the mode before any focus is handed out.
        UpdateCursors();

        var cursors = GetCursorsActive();
        foreach(var cursor in cursors) {
            if(!this.isLocked && cursor.focusedCell == null && _unlockedCells.Count > 0) {
                cursor.Setup(_unlockedCells);
            }
        }
    }

    private void DoCursorRemove(int playerIndex) {
        RemoveCursor(playerIndex);

        UpdateCursors();

        var cursors = GetCursorsActive();
        foreach(var cursor in cursors) {
            // Once the last pad leaves, active cursors lose their focus; while other pads remain,
            // they keep it.
            if(!isLocked && !this.hasGamepads) {
                cursor.SetFocus(null);
            }
        }
    }
}
