/*
 * Scrolls an NGUI draggable panel upward by itself. Once autoScrollDelay seconds have passed since
 * auto-scroll last changed state, each frame moves the panel up by autoScrollVelocity per second
 * and lowers its clip range by as much, so the content slides while the visible window stays put.
 * Pressing the panel stops this, and releasing restarts the delay. Whenever the panel is not
 * pressed and sits outside autoScrollPosYMin to autoScrollPosYMax, a spring pulls it to the nearer
 * limit and turns auto-scroll back on when it finishes.
 */
using System;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Singleton;
using UnityEngine;

internal class ZGDfiAutoScrollablePanel : MonoBehaviour {
	
	public float autoScrollPosYMin = 000.0f;
	public float autoScrollPosYMax = 850.0f;
	public float autoScrollDelay = 1.0f;
	public float autoScrollVelocity = 50.0f;
	
	public bool isAutoScrollAvailable;
	
	private UIDraggablePanel _uiDraggablePanel;
	private bool _isAutoScrollEnabled = false;
	
	private Vector3 _localPosInitial = Vector3.zero;
	private DateTime _dateTimeAutoScrollChanged;
	
    public void Start() {
		UIDragPanelContents uiDraggablePanelContents = GetComponent<UIDragPanelContents>();
		_uiDraggablePanel = uiDraggablePanelContents.draggablePanel;
		_localPosInitial = _uiDraggablePanel.transform.localPosition;
	}
	
	public void Update() {
		if(isAutoScrollAvailable) {
			// Reaching autoScrollPosYMax (the range excludes it) or falling below the min stops
			// auto-scroll and restarts the delay clock.
			if(!IsMovePossible()) {
				isAutoScrollEnabled = false;
				UpdateDtAutoScrollEnabled();
			}
			if(isAutoScrollEnabled) {
				// Example: with delay 1 and velocity 50, a 0.02 s frame one second or more after
				// the last change raises the panel 1 unit and drops clip y by 1.
				if(DateTime.Now.Ticks >= _dateTimeAutoScrollChanged.AddSeconds(autoScrollDelay).Ticks) {
					Vector3 localPosSave = _uiDraggablePanel.transform.localPosition;
					_uiDraggablePanel.transform.localPosition = new Vector3(localPosSave.x, localPosSave.y + autoScrollVelocity * Time.deltaTime, localPosSave.z);
					// ScrollView
					UIPanel uiPanel = _uiDraggablePanel.GetComponent<UIPanel>();
					uiPanel.clipRange = new Vector4(uiPanel.clipRange.x, uiPanel.clipRange.y - (autoScrollVelocity * Time.deltaTime), uiPanel.clipRange.z, uiPanel.clipRange.w);
				}
			}
		}
		
		if(!_isPressed) {
			TrySpring();
		}
	}
	
	// Private
	private bool isAutoScrollEnabled {
		get {
			return _isAutoScrollEnabled;
		}
		set {
			_isAutoScrollEnabled = value;
		}
	}
	
	public void Activate() {
		isAutoScrollEnabled = true;
		UpdateDtAutoScrollEnabled();
		
		// restore position
		Vector3 localPosCurrent = _uiDraggablePanel.transform.localPosition;
		UIPanel uiPanel = _uiDraggablePanel.GetComponent<UIPanel>();
		// Shifting the clip centre by the panel's offset from home while moving the panel back
		// keeps the window in place; a panel 300 above its start returns there and clip y rises by
		// 300.
		uiPanel.clipRange = new Vector4(uiPanel.clipRange.x + (localPosCurrent.x - _localPosInitial.x), uiPanel.clipRange.y + (localPosCurrent.y - _localPosInitial.y), uiPanel.clipRange.z, uiPanel.clipRange.w);
		_uiDraggablePanel.transform.localPosition = _localPosInitial;
	}

	public void Deactivate() {
		isAutoScrollEnabled = false;
		UpdateDtAutoScrollEnabled();
	}
	
	private bool IsMovePossible() {
		return _uiDraggablePanel.transform.localPosition.y >= autoScrollPosYMin && _uiDraggablePanel.transform.localPosition.y < autoScrollPosYMax;
	}
	
	private void TrySpring() {
		if(_uiDraggablePanel.transform.localPosition.y < autoScrollPosYMin || _uiDraggablePanel.transform.localPosition.y > autoScrollPosYMax) {
			float y = _uiDraggablePanel.transform.localPosition.y > autoScrollPosYMax ? autoScrollPosYMax : autoScrollPosYMin;
			Vector3 target = new Vector3(_localPosInitial.x, y, _localPosInitial.z);
			SpringPanel.Begin(_uiDraggablePanel.gameObject, target, 20).onFinished = OnFinished;
		}
	}
	
	private void UpdateDtAutoScrollEnabled() {
		_dateTimeAutoScrollChanged = DateTime.Now;
	}
	
	private void OnFinished() {
		isAutoScrollEnabled = true;
		UpdateDtAutoScrollEnabled();
	}
	
	bool _isPressed = false;
	/// <summary>
	/// While pressed, Update skips the spring, so a panel dragged past a limit is not pulled back
	/// until release.
	/// </summary>
	private void OnPress(bool isPressed) {
		_isPressed = isPressed;
		
		if(isAutoScrollAvailable) {
			isAutoScrollEnabled = !_isPressed;
		}
		
		if(!_isPressed) {
			UpdateDtAutoScrollEnabled();
		}
	}
}
