/*
 * Base for a gamepad-navigable cell that registers with its ancestor ZGDfiUiGridCellController and
 * with the grid state for that controller's context. Registration happens when the controller's
 * Init broadcasts InitGamepadCell, or in Start for a cell that starts after that broadcast;
 * OnDestroy undoes it. The lock lives in a ZLockerSemaphore, and locking or unlocking an
 * initialised cell moves it out of or into the grid state's unlocked set.
 */
using UnityEngine;

using JalriNor.Skeleton;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridCellBase : MonoBehaviour
{
    public bool isDefaultSelect = false;
    public Vector2 cursorPos = Vector2.zero;
    
    private ZLockerSemaphore _locker = new ZLockerSemaphore();

    private ZGDfiUiGridState _gridState;
    private bool _isInited;
    private bool _isFocused;

    private ZGDfiUiGridCellController _cellController;

    public void Awake()
    {
        DoAwake();
    }

    public void Start()
    {
        // A controller that is already initialised sent its broadcast before this cell started, so
        // the cell registers itself; otherwise it waits for the broadcast.
        if(!_isInited)
        {
            var cellController = ZGDfiMenuTools.GetAncestor<ZGDfiUiGridCellController>(transform);
            if(cellController.isInited)
            {
                InitGamepadCell(cellController);
            }
        }

        DoStart();
    }

    public void OnDestroy()
    {
        if(_isInited)
        {
            DeinitGamepadCell();
        }
        DoOnDestroy();
    }

    public bool isInited
    {
        get { return _isInited; }
    }

    public bool isLocked
    {
        get { return _locker.isLocked; }
    }

    public bool isFocused
    {
        get { return _isFocused; }
    }

    public virtual void InitGamepadCell(ZGDfiUiGridCellController cellController)
    {
        _cellController = cellController;
        _cellController.AddCell(this);

        _gridState = ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.GetUiState(cellController.context);
        _gridState.RegisterCell(this);

        _isInited = true;
    }

    public void DeinitGamepadCell()
    {
        _isInited = false;
        _gridState.UnregisterCell(this);
        _cellController.RemoveCell(this);
    }

    public void Lock()
    {
        _locker.Lock(DoLock);
    }

    public void Unlock()
    {
        _locker.Unlock(DoUnlock);
    }

    public void FocusChange(bool shouldFocus)
    {
        // OnFocusChange runs before the new state is stored, so overrides still read the old
        // isFocused; a repeated value does nothing.
        if (_isFocused != shouldFocus)
        {
            OnFocusChange(shouldFocus);
            _isFocused = shouldFocus;
        }
    }

    public void UpdateLocalPos()
    {
    }

    private void DoLock()
    {
        // Before initialisation there is no grid state, so only the semaphore records the lock.
        if (isInited)
        {
            _gridState.RemoveCellFromUnlocked(this);
        }
    }

    private void DoUnlock()
    {
        if (isInited)
        {
            _gridState.AddCellToUnlocked(this);
        }
    }

    protected virtual void DoAwake()
    { }

    protected virtual void DoStart()
    { }

    protected virtual void DoOnDestroy()
    { }

    protected void OnLockChange(bool shouldLock)
    {
        if (shouldLock)
        {
            Lock();
        }
        else
        {
            Unlock();
        }
    }

    protected virtual void OnFocusChange(bool shouldFocus)
    {
        // response for visual depends on Focused state
    }
}
