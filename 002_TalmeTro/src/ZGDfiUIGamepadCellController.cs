/*
 * Groups gamepad cells so they can be locked and unlocked together. Init and Deinit pass a context
 * to child objects through BroadcastMessage.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;

class ZGDfiUIGamepadCellController : MonoBehaviour {
    object _context;
    bool _isInited;

    List<ZGDfiUiGamepadCellBase> _gamepadCells = new List<ZGDfiUiGamepadCellBase>();
    /// <summary>
    /// Lock and Unlock pass DoLock and DoUnlock to this locker. Its isLocked state also decides how
    /// cells added or removed later are treated.
    /// </summary>
    ZLocker _locker = new ZLockerSemaphore();

    #region Monobehaviour

    public void Start() {
    }
    #endregion

    #region ScrollView

    public object context { get { return _context; } }

    public bool isInited { get { return _isInited; } }

    public bool isLocked { get { return _locker.isLocked; } }

    public void Init(object context) {
        _context = context;
        BroadcastMessage("InitGamepadCell", this, SendMessageOptions.DontRequireReceiver);
        _isInited = true;
    }

    public void Deinit() {
        BroadcastMessage("DeinitGamepadCell", SendMessageOptions.DontRequireReceiver);
        _context = null;
        _isInited = false;
    }

    public void AddCell(ZGDfiUiGamepadCellBase cell) {
        _gamepadCells.Add(cell);
        if (isLocked) {
            cell.Lock();
        }
    }

    /// <summary>
    /// A cell leaving while the group is locked is unlocked first. This matches AddCell, which
    /// locks a cell joining a locked group.
    /// </summary>
    public void RemoveCell(ZGDfiUiGamepadCellBase cell) {
        if (isLocked) {
            cell.Unlock();
        }
        _gamepadCells.Remove(cell);
    }

    public void Lock() {
        _locker.Lock(DoLock);
    }
    public void Unlock() {
        _locker.Unlock(DoUnlock);
    }

    void DoLock() {
        _gamepadCells.ForEach(x => x.Lock());
    }

    void DoUnlock() {
        _gamepadCells.ForEach(x => x.Unlock());
    }

    #endregion
}
