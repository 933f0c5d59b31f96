/*
 * Groups the grid cells below it under one context and one lock. Init stores the context and
 * broadcasts InitGamepadCell, so each cell calls AddCell; Deinit broadcasts DeinitGamepadCell and
 * clears the context. Locking the controller locks every registered cell, and cells added while it
 * is locked are locked on arrival.
 */
using System.Collections.Generic;

using UnityEngine;
using JalriNor.Skeleton;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridCellController : MonoBehaviour
{
    private object _context;
    private bool _isInited;
    
    private List<ZGDfiUiGridCellBase> _gamepadCells = new List<ZGDfiUiGridCellBase>();
    private ZLocker _locker = new ZLockerSemaphore();

    public void Start()
    {
    }

    public object context
    {
        get { return _context; }
    }

    public bool isInited
    {
        get { return _isInited; }
    }

    public bool isLocked
    {
        get { return _locker.isLocked; }
    }

    /**
     * Controller --> Cell (by Unity)
     */
    public void Init(object context)
    {
        _context = context;

        BroadcastMessage("InitGamepadCell", this, SendMessageOptions.DontRequireReceiver);

        // Set after the broadcast; cells that start later read it in their Start and register
        // themselves.
        _isInited = true;
    }

    /**
     * Controller --> Cell (by Unity)
     */
    public void Deinit()
    {
        BroadcastMessage("DeinitGamepadCell", SendMessageOptions.DontRequireReceiver);

        _context = null;
        _isInited = false;
    }

    /**
     * Cell --> Controller (by Cell.OnStart)
     * Init.1/2
     */
    public void AddCell(ZGDfiUiGridCellBase cell)
    {
        _gamepadCells.Add(cell);
        if(isLocked)
        {
            cell.Lock();
        }
    }

    /**
     * Cell --> Controller (by Cell.OnDestroy)
     * Destroy.2
     */
    public void RemoveCell(ZGDfiUiGridCellBase cell)
    {
        // Releases the lock that AddCell or DoLock put on the cell for this controller, so the
        // controller's lock does not stay on the cell once it leaves the list.
        if(isLocked)
        {
            cell.Unlock();
        }

        _gamepadCells.Remove(cell);
    }

    public void Lock()
    {
        _locker.Lock(DoLock);
    }

    public void Unlock()
    {
        _locker.Unlock(DoUnlock);
    }

    private void DoLock()
    {
        _gamepadCells.ForEach(x => x.Lock());
    }

    private void DoUnlock()
    {
        _gamepadCells.ForEach(x => x.Unlock());
    }
}
