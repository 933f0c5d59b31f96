/*
 * Shows a popup with a message label, a spinning preloader sprite and a button that this view
 * handles as its own button delegate. Creation goes through the popup view manager singleton;
 * `CreateAndShow` adds `Show`, and `HideAndDestroy` hides and then destroys the popup. Every
 * button click raises `eventClickedBtnCancel` with the view itself, whatever the button type or
 * tag.
 */
using System;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiActivityView : ZGDfiPopupView, ZGDfiIButtonDelegate<ZGDfiPopupViewBtn.BtnType> {

	private const int _heightSptBackDefault = 120;
	private const int _btnPaddingY          = 30;
	/// <summary>
	/// Preloader rotation speed in degrees per second; at 200 a full turn takes 1.8 seconds.
	/// </summary>
	private const int velocity              = 200;

	public GameObject    goSptPreloader;
	/// <summary>
	/// Invoked with this view on every button click; while null, clicks do nothing.
	/// </summary>
	internal       Action<ZGDfiActivityView> eventClickedBtnCancel;

	public void Update () {
		goSptPreloader.transform.Rotate(Vector3.back, velocity * Time.deltaTime);
	}
	
	// MARK: -

	public void SetMessage (ZGDfiLocalizedString message) {
		// The prefab must have a direct child named "lbl_message"; otherwise Find returns null and
		// GetComponent throws.
		Transform tsTmpLblMessage = transform.Find("lbl_message");
		ZGDfiLabel lblMessage = tsTmpLblMessage.GetComponent<ZGDfiLabel>();
		lblMessage.SetLocalizedText(message);
	}

	/// <summary>
	/// Defaults mean a background is shown, there is no cancel callback and no cancel title.
	/// </summary>
	public static ZGDfiActivityView Create (ZGDfiLocalizedString message, bool showBg = true, Action < ZGDfiActivityView > funcDoClickedBtnCancel = null, ZGDfiLocalizedString cancelBtnTitle = null) {
		ZGDfiActivityView view = ZGDfiPopupViewManager.sharedInstance.CreateActivityView(message, showBg, funcDoClickedBtnCancel, cancelBtnTitle);
		return view;
	}
	
	public static ZGDfiActivityView CreateAndShow (ZGDfiLocalizedString message, bool showBg = true, Action < ZGDfiActivityView > funcDoClickedBtnCancel = null, ZGDfiLocalizedString cancelBtnTitle = null) {
		ZGDfiActivityView view = Create(message, showBg, funcDoClickedBtnCancel, cancelBtnTitle);
		view.Show();
		
		return view;
	}

	public void HideAndDestroy () {
		Hide();
		DestroyPopup();
	}

	#region ZGDfiIButtonDelegate implementation

	/// <summary>
	/// Both arguments are ignored; any click counts as cancel.
	/// </summary>
	public void OnClick (ZGDfiPopupViewBtn.BtnType buttonType, object buttonTag) {
		if (eventClickedBtnCancel != null) {
			eventClickedBtnCancel.Invoke(this);
		}
	}
	
	public void OnPress (ZGDfiPopupViewBtn.BtnType buttonType, bool isPressed) {
	}

	#endregion
}
