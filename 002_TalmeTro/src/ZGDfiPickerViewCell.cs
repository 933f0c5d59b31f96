/*
 * Holds a picker cell's index, lock and selection state and raises an event when they change. It
 * forwards NGUI click and drag callbacks to its cellDelegate. Subclasses customise behaviour
 * through the virtual DoAwake, DoStart, DoSelect and DoDeselect hooks. On release it plays its
 * clip unless muted locally or by the sound manager.
 */
using System;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

[RequireComponent(typeof(Collider))]
class ZGDfiPickerViewCell : ZGDfiUiControl {

	public       float        volume    = 1.0f;
	public       float        pitch     = 1.0f;
	public       AudioClip    audioClip;
	public       bool         isMute;
	/// <summary>
	/// Defaulting to empty delegates lets Invoke run with no null check unless null is assigned.
	/// </summary>
	public       Action<bool> eventLockChange      = delegate(bool a) {
	};
	public       Action<int>  eventIndexChange     = delegate(int a) {
	};
	public       Action<bool> eventSelectionChange = delegate(bool a) {
	};
	public       ZGDfiIPickerViewCellDelegate cellDelegate;

	private bool             _isSelected = false;
	/// <summary>
	/// -1 until the picker assigns an index; serialized so it appears in the inspector.
	/// </summary>
	[SerializeField] private int  _index      = -1;
	[SerializeField] private bool _isLocked   = false;


	// MARK: - Unity Methods

	public void Awake () {
		DoAwake();
	}

	public void Start () {
		DoStart();
	}
	
	
	// MARK: - Properties

	public int index {
		get {
			return _index;
		}
	  
		set {
			_index = value;
			// Raised on every set, even when the value is unchanged.
			eventIndexChange.Invoke(_index);
		}
	}

	public bool isSelected {
		get {
			return _isSelected;
		}
	}
	
	public override bool isLocked {
		get {
			return _isLocked;
		}
		
		set {
			// Unlike index, the event fires only on an actual change.
			if (_isLocked != value) {
				_isLocked = value;
				eventLockChange.Invoke(value);
			}
		}
	}


	// MARK: - Public methods

	public void Deselect () {
		// The hook runs before the flag flips, so subclasses still see the old isSelected.
		DoDeselect();

		_isSelected = false;
		eventSelectionChange.Invoke(false);
	}
	
	public void Select () {
		DoSelect();
		
		_isSelected = true;
		eventSelectionChange.Invoke(true);
	}
	
	// MARK: - Protected methods

	protected virtual void DoAwake () {
	
	}
	
	protected virtual void DoStart () {
	
	}

	protected virtual void DoDeselect () {
		// abstract
	}

	protected virtual void DoSelect () {
		// abstract
	}


	// MARK: - NGUI Actions

	public void OnClick () {
		// Clicks during multi-touch are dropped.
		if (isMultiTouch) {
			return;
		}
		
		// cellDelegate must already be set; the picker assigns it when it creates the cell.
		cellDelegate.HandleClickOnCell(this);
	}
	
	public void OnDrag (Vector2 delta) {
		cellDelegate.HandleDragCell(this);
	}
	
	public void OnPress (bool isDown) {
		// Presses are counted on both down and up; sound plays only on release.
		ChangePressedControlsCount(isDown);
		
		if (!isDown && !isMute) {
			if (!ZGDfiSoundManager.sharedInstance.soundMute) {
				NGUITools.PlaySound(audioClip, volume, pitch);
			}
		}
	}
}
