/*
 * A clickable cell of the 2D table view. A click is ignored during multi-touch; otherwise it plays
 * the cell's sound unless the cell or the sound manager is muted, then goes to DoOnClick, which by
 * default hands the cell to its delegate to decide selection. Select and Deselect run the subclass
 * hooks before they set the selected flag.
 */
using System;
using JalriNor.Skeleton;
using UnityEngine;

[RequireComponent(typeof(Collider))]
abstract internal class ZGDfi2DTableViewCell : ZGDfiUiControl
{
	public float volume = 1f;
	public float pitch = 1f;
	public AudioClip audioClip;
	
	public bool isMute;
	
	/// <summary>
	/// The empty default handlers let these events be raised when nothing has subscribed.
	/// </summary>
	public Action<bool> eventLockChange = (a) => {};
	public Action<IndexPath> eventIndexChange = (a) => {};

	public bool isSelectable
	{
		get
		{
			return _isSelectable;
		}
		set
		{
			// eventLockChange is raised only when the value really changes, and it passes
			// isLocked, the inverse of the new value.
			if (_isSelectable != value)
			{
				_isSelectable = value;
				eventLockChange(this.isLocked);
			}
		}
	}
	
	public bool isLocked
	{
		get
		{
			return !_isSelectable;
		}
	}
	
	public IndexPath indexPath {
		get {
			return _indexPath;
		}
		set
		{
			_indexPath = value;
		}
	}
	
	public ZGDfiI2DTableViewCellDelegate cellDelegate;

	// called when the UserInput Touch up
	public virtual void OnClick() {
		if(isMultiTouch) {
			return;
		}
		
		if(!isMute && !ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute) {
			NGUITools.PlaySound(audioClip, volume, pitch);
		}
		DoOnClick();
	}
	
	protected virtual void DoAwake() {
	}
	
	protected virtual void DoStart() {
	}
	
	protected virtual void DoDeselect() {
	}
	
	protected virtual void DoSelect() {
	}
	
	protected virtual void DoOnClick() {
		cellDelegate.HandleClickOnCell(this);
	}
	
	public void Awake() {
		DoAwake();
	}
	
	public void Start() {
		DoStart();
	}
	
	public void Deselect() {
		DoDeselect();
		_isSelected = false;
	}
	
	public void Select() {
		DoSelect();
		_isSelected = true;
	}

	/// <summary>
	/// NGUI sends this on press and on release, and the base control keeps the count of pressed
	/// controls.
	/// </summary>
	private void OnPress(bool isDown)
	{
		ChangePressedControlsCount(isDown);
	}

	private bool _isSelected;
	private bool _isSelectable = true;

	private IndexPath _indexPath = new IndexPath(0, 0);
}
