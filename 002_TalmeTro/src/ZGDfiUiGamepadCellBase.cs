using UnityEngine;

using JalriNor.UnityAux;
using JalriNor.Skeleton;

/// <summary>
/// Menu element the gamepad cursor can focus and press. It registers with the nearest ancestor cell
/// controller and with the UI state for that controller's context, and it leaves the state's
/// unlocked set while locked.
/// </summary>
class ZGDfiUiGamepadCellBase : MonoBehaviour
{
	public int gamepadGroupIndex = 0;
	public Vector2 gamepadCellPos = Vector2.zero;

	public ZGDfiUiCursorMoveRule[] moveRules = null;

	ZGDfiUiGamepadState _gamepadState;
	bool _isInited;
	bool _isFocused;

	ZGDfiUIGamepadCellController _cellController;

	ZLockerSemaphore _locker = new ZLockerSemaphore();

	// ++++++++++++++++++++++++++++++++++++++++
	// Inits
	// ++++++++++++++++++++++++++++++++++++++++

	public void Awake()
	{
		DoAwake();
	}
	
	// Use this for initialization
	public void Start ()
	{
		if (!_isInited)
		{
			// Cells created before their controller finished init are skipped here; the controller
			// is expected to call InitGamepadCell on them later.
			var controller = ZGDfiMenuTools.GetAncestor<ZGDfiUIGamepadCellController>(this.transform);

			// GetAncestor's result is used without a null check, so a cell needs a cell controller
			// among its ancestors.
			if (controller.isInited)
			{
				InitGamepadCell(controller);
			}
		}

		DoStart();
	}

	public void OnDestroy()
	{
		// Only a cell that registered unregisters, so a cell destroyed before init never touches
		// the state.
		if (_isInited)
		{
			DeinitGamepadCell();
		}

		DoOnDestroy();
	}

	// ++++++++++++++++++++++++++++++++++++++++
	// Properties
	// ++++++++++++++++++++++++++++++++++++++++

	public bool isInited
	{
		get {  return _isInited; }
	}

	public bool isLocked
	{
		get {  return _locker.isLocked; }
	}

	// ++++++++++++++++++++++++++++++++++++++++
	// Public Methods
	// ++++++++++++++++++++++++++++++++++++++++

	public virtual void InitGamepadCell(ZGDfiUIGamepadCellController cellController)
	{
		_cellController = cellController;
		_cellController.AddCell(this);

		// The state is looked up by the controller's context, so cells of one controller always
		// join the same menu layer.
		_gamepadState = ZGDfiUiGamepadManager.sharedInstance.GetUiState(cellController.context);
		// Registration may lock this cell at once when the layer is frozen, so it has to come
		// after _cellController is set.
		_gamepadState.RegisterCell(this);

		_isInited = true;
	}

	public void DeinitGamepadCell()
	{
		// Cleared first so lock changes fired while unregistering no longer touch the state.
		_isInited = false;

		_gamepadState.UnregisterCell(this);
		_cellController.RemoveCell(this);
	}

	/// <summary>
	/// Lock this UI element.
	/// Locked element receives neither focus nor press.
	/// </summary>
	public void Lock()
	{
		// Lock and Unlock go through a semaphore, so nested locks need matching unlocks before the
		// cell can be focused again.
		_locker.Lock(DoLock);
	}

	/// <summary>
	/// Unlock this UI element.
	/// Unlocked element can be focused & pressed.
	/// </summary>
	public void Unlock()
	{
		_locker.Unlock(DoUnlock);
	}

	/// <summary>
	/// Change focus state. Should only be invoked by this current state calling this.
	/// </summary>
	/// <param name="shouldFocus">If set to <c>true</c> considers the state is current focused.</param>
	public void FocusChange(bool shouldFocus)
	{
		// Subclasses see the new value before _isFocused changes.
		OnFocusChange(shouldFocus);

		_isFocused = shouldFocus;
	}

	/// <summary>
	/// Update the local gamepad pos by some rule
	/// </summary>
	public void UpdateLocalPos()
	{

	}
	
	// ++++++++++++++++++++++++++++++++++++++++
	// Virtual Methods
	// ++++++++++++++++++++++++++++++++++++++++

	protected virtual void DoAwake()
	{
	}

	protected virtual void DoStart()
	{
	}

	protected virtual void DoOnDestroy()
	{
	}

	// ++++++++++++++++++++++++++++++++++++++++
	// Inner Methods
	// ++++++++++++++++++++++++++++++++++++++++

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
	}

	// Locking

	void DoLock()
	{
		// A cell locked in Awake, before init, is not yet registered; RegisterCell then keeps it
		// out of the unlocked set.
		if (isInited)
		{
			_gamepadState.RemoveCellFromUnlocked(this);
		}
	}

	void DoUnlock()
	{
		if (isInited)
		{
			_gamepadState.AddCellToUnlocked(this);
		}
	}
}
