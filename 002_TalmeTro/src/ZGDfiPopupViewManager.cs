/*
 * Builds popup dialogs for the menu UI in two ways: a generic alert and an activity view are
 * assembled entirely in code from atlas sprites, labels and buttons, while the other dialogs are
 * instantiated from a named prefab in Resources and then filled in by finding their
 * ZGDfiPopupViewControl children by control type and object name. In both paths the caller's click
 * callback is stored on the view component, and each button gets its index as a string tag. Every
 * view is deactivated before it is returned. DoPostInit then parents each popup under the shared
 * container of ZGDfiPopupViewController, sets its z 2 below the lowest z already in that container
 * and, unless told not to, moves it to the popup layer. Code-built popups read the atlas, text
 * asset and audio sources that DoLoad fetches, so DoLoad must have run before they are created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Model;
using JalriNor.Unity3d;
using TalmeTro;

/// <summary>
/// Holds the assets loaded in DoLoad and the layout constants, and offers one Create method per
/// dialog kind. Every Create method returns its view inactive, and nothing in this class activates
/// it.
/// </summary>
class ZGDfiPopupViewManager : ZScriptGlob<ZGDfiPopupViewManager> {
	/// <summary>
	/// Chooses which loaded AudioSource supplies a clip in GetPopupViewAudioClip; it is the only
	/// public enum here.
	/// </summary>
	public enum AudioSourceType {
		Show,
		BtnClickNormal,
		BtnClickLocked
	}
	
	/// <summary>
	/// Both values get the same z offset in GetPopupViewLocalPos; the type is only passed through
	/// DoPostInit.
	/// </summary>
	enum PopupViewType {
		AlertView,
		ActivityView
	}
	
	/// <summary>
	/// Derived from the number of button titles by GetPopupViewMode. It picks the panel size, the
	/// title position, the button base height and the close-button position.
	/// </summary>
	enum PopupViewMode {
		ZeroBtn, SingleBtn, TwoBtn, ThreeBtn
	}
	
	/// <summary>
	/// Vertical placement chosen in GetPopupViewLocalPos: Center puts the popup at y 0 and Up puts
	/// it at y 140.
	/// </summary>
	enum PopupViewAlignment {
		Center, Up
	}
	
	/// <summary>
	/// Sprite names in the shared atlas that a code-built ZGDfiPopupViewBtn receives as its normal,
	/// pressed and locked sprites.
	/// </summary>
	const string _sptBtnNormal = "spt_btn10_normal";
	const string _sptBtnPressed = "spt_btn10_pressed";
	const string _sptBtnLocked = "spt_btn10_disabled";
	/// <summary>
	/// Sprite used for every state of the close button and of the small button.
	/// </summary>
	const string _sptBtnClose = "spt_btn16_normal";
	/// <summary>
	/// Vertical step between stacked buttons when CreateAlertView gets three or more titles.
	/// </summary>
	const int _btnPaddingY = 65;

	/// <summary>
	/// Local scale of a normal button's sliced background. It has the same 222×86 extent as the box
	/// collider set in AddPopupViewBtn.
	/// </summary>
	static readonly Vector3 _sizeBtnNormal = new Vector3(222, 86, 0);
	/// <summary>
	/// Local scale of the close button's background sprite, which is much smaller than its 160×120
	/// collider.
	/// </summary>
	static readonly Vector3 _sizeBtnSmall = new Vector3(26, 24, 0);
	/// <summary>
	/// Size of one quarter of the mirrored back built by AddPopupViewSptBack.
	/// </summary>
	static readonly Vector3 _sptBackSize = new Vector3(286, 220, 1);
	
	/// <summary>
	/// Panel sizes per mode as width and height, returned by GetPopupViewDimBack. Every position in
	/// the code-built alert is derived from them; for example, the single-button panel is 420 wide
	/// and 340 high.
	/// </summary>
	static Vector3 _backSizeSingleBtnMode = new Vector3(420, 340, 1);
	static Vector3 _backSizeTwoBtnMode = new Vector3(580, 450, 1);
	/// <summary>
	/// The three-button size is applied to the container's scale rather than the sprite's scale;
	/// see AddPopupViewBack.
	/// </summary>
	static Vector3 _backSizeThreeBtnMode = new Vector3(420, 675, 1);

	/// <summary>
	/// Text colour for the title and message labels of code-built popups.
	/// </summary>
	static readonly Color _colorLbl = new Color32(59, 45, 32, 255);
	static readonly Color _colorBtnLblNormal = new Color32(255, 255, 255, 255);
	/// <summary>
	/// Label colours a ZGDfiPopupViewBtn receives for its normal, pressed and locked states. Normal
	/// and locked are both opaque white.
	/// </summary>
	static readonly Color _colorBtnLblPressed = new Color32(101, 154, 89, 255);
	static readonly Color _colorBtnLblLocked = new Color32(255, 255, 255, 255);

	// =============  UIAtlas ============
	UIAtlas _uiAtlas;

	// ============= TextAsset ============
	TextAsset _textAssetText;

	// ============= audio ============
	AudioSource _showAudioSource;
	/// <summary>
	/// Only the clips of these sources are read, by GetPopupViewAudioClip.
	/// </summary>
	AudioSource _btnClickNormalAudioSource;
	AudioSource _btnClickLockedAudioSource;

	/// <summary>
	/// Fetches the shared assets by name through ZGDfiMenuTools.GetObject. The code-built popups
	/// read everything they use from these fields: the text asset for labels, the atlas for
	/// sprites, and the three audio sources whose clips go to buttons and to the show sound.
	/// </summary>
	protected override void DoLoad() {
		// Passed to every code-built label as its textAsset. Prefab popups keep the labels they
		// were saved with.
		_textAssetText = ZGDfiMenuTools.GetObject<TextAsset>("nyala");
		// Atlas for every sliced sprite built in code; it is also set again on button targets.
		_uiAtlas = ZGDfiMenuTools.GetObject<UIAtlas>("atlas_common");

		// The clips of these sources are assigned to the popup's own AudioSource and to each
		// button's normal and locked click sounds.
		_showAudioSource = ZGDfiMenuTools.GetObject<AudioSource>("popup_view_show_audio_source");
		_btnClickNormalAudioSource = ZGDfiMenuTools.GetObject<AudioSource>("popup_view_btn_click_normal_audio_source");
		_btnClickLockedAudioSource = ZGDfiMenuTools.GetObject<AudioSource>("popup_view_btn_click_locked_audio_source");
	}

	protected override void DoPostLoad() {
		
	}

// ====================================================
	public ZGDfiAlertView CreateAlertView(ZGDfiLocalizedString title, 
	                                        ZGDfiLocalizedString message, 
	                                        Action<ZGDfiAlertView, int> funcClickBtnAtIndex,
	                                        int indexBtnClose = -1, 
	                                        bool showBg = true, 
	                                        params ZGDfiLocalizedString[] btnTitles) {
		// Builds a generic alert from scratch, with its mode taken from the number of titles. One
		// title gives SingleBtn (420×340 panel), two give TwoBtn (580×450) and three give ThreeBtn
		// (420×675). Four or more leave the mode at ZeroBtn, which uses the single-button size.
		PopupViewMode popupViewMode = GetPopupViewMode(btnTitles);
		
		// Each button made below stores this root as its goDelegate, and the ZGDfiAlertView added
		// to it holds the caller's callback.
		GameObject goAlertView = new GameObject("alert_view");
		goAlertView.AddComponent<UIPanel>();
		goAlertView.AddComponent<ZGDfiUiGridCellController>();
		ZGDfiAlertView alertView = goAlertView.AddComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;

		// The show clip goes on an AudioSource on the root with playOnAwake off, so activating the
		// popup does not start it by itself. The sound switcher is marked as a sound effect.
		AudioSource audioSource = goAlertView.AddComponent<AudioSource>();
		audioSource.clip = GetPopupViewAudioClip(AudioSourceType.Show);
		audioSource.playOnAwake = false;
		ZGDfiSoundSwitcher soundSwitcher = goAlertView.AddComponent<ZGDfiSoundSwitcher>();
		soundSwitcher.isSoundEffect = true;

		// Full-area backdrop at depth -1, below the panel back (0) and the buttons (1). With
		// showBg false only the sprite component is disabled; the collider added next still
		// exists.
		GameObject sptFading = AddPopupViewSlicedSprite(goAlertView, "spt_fading", "spt_back1", -1, showBg);
		// A trigger box collider makes the backdrop a raycast target around the panel. Box size is
		// in local space, so the 1500×1000 scale set below multiplies it as well.
		BoxCollider boxCollider = sptFading.AddComponent<BoxCollider>();
		boxCollider.center = Vector3.zero;
		boxCollider.size = new Vector3(1500, 1000, 0);
		boxCollider.isTrigger = true;

		// The helper has already parented the sprite at the origin. This scale replaces the
		// Vector3.one the helper set and stretches the sprite to 1500×1000.
		sptFading.transform.parent = goAlertView.transform;
		sptFading.transform.localPosition = Vector3.zero;
		sptFading.transform.localScale = new Vector3(1500, 1000, -0.8f);

		// Adds the panel back, sized for the mode.
		AddPopupViewBack(goAlertView, popupViewMode);
		
		// The title sits at x 0.5, at half the panel height minus 50. For one button that is 340/2
		// − 50 = 120.
		GameObject goTitle = AddPopupViewLabel(goAlertView, "lbl_title", title, 64, _textAssetText, _colorLbl);
		goTitle.transform.localPosition = GetAlertViewLocalPosTitle(popupViewMode);
		
		// The message wraps at the panel width minus 120 and is anchored upper-left, so its x is
		// minus half that width. For one button the width is 420 − 120 = 300 and the position is
		// (−150, 340/2 − 100 = 70, −1).
		GameObject goLblMessage = AddPopupViewMultiLineLabel(goAlertView, "lbl_message", message, 4, (int)GetPopupViewDimBack(popupViewMode).x - 120, 64, _textAssetText, _colorLbl);
		goLblMessage.transform.localPosition = new Vector3(-(GetPopupViewDimBack(popupViewMode).x - 120) / 2, GetPopupViewDimBack(popupViewMode).y / 2 - 100, -1);

		// ************
		int posYBtnNormal = GetPopupViewPosYBtnNormal(popupViewMode);

		// Any index other than −1 adds a close button. The close button then takes the back-button
		// monitor, so the text buttons do not get one, and each alert has at most one back
		// monitor.
		bool isButtonCloseOnRight = indexBtnClose != -1;

		// Lays out the buttons by count. Zero titles add none. One title is centred at posY + 26,
		// e.g. −110 + 26 = −84. Two titles sit side by side at x ±100 and y −155 + 20 = −135.
		// Larger counts stack vertically.
		switch (btnTitles.Length) {
			case 0:
				break;
			case 1:
				// Single button: tag 0, ZIndex (1, 1), and the back monitor only when there is no
				// close button.
				AddPopupViewBtn(goAlertView, "btn_alert_view", btnTitles[0], new Vector3(0, posYBtnNormal + 26, -1), 0, new ZIndex(1, 1), !isButtonCloseOnRight);
				break;
			case 2:
				AddPopupViewBtn(goAlertView, "btn_alert_view", btnTitles[0], new Vector3(-100, posYBtnNormal + 20, -1), 0, new ZIndex(1, 1), !isButtonCloseOnRight);
				// The second button has tag 1 and ZIndex (2, 1), and never gets the back monitor.
				AddPopupViewBtn(goAlertView, "btn_alert_view", btnTitles[1], new Vector3(100, posYBtnNormal + 20, -1), 1, new ZIndex(2, 1), false);
				break;
			default:
				// Stacked buttons start 135 above posY and step down 65 each. With three titles
				// posY is −267, giving y −132, −197 and −262. Four titles use the ZeroBtn posY of
				// −110, giving 25, −40, −105 and −170.
				for (int i = 0; i < btnTitles.Length; ++i) {
					// Only the top button can get the back monitor, and only when there is no
					// close button.
					bool shouldAddGridCellBtnBack = i == 0 && !isButtonCloseOnRight;
					// Counts down from the title count to 1, so the top button has the largest
					// value; for three titles the values are 3, 2, 1.
					int zIndex = btnTitles.Length - i;
					AddPopupViewBtn(goAlertView, "btn_alert_view", btnTitles[i], new Vector3(0, posYBtnNormal + 135 - i * _btnPaddingY, -1), i, new ZIndex(1, zIndex), shouldAddGridCellBtnBack);
				}
				break;
		}
		// ************
		if (indexBtnClose != -1) {
			// The close button is tagged with indexBtnClose rather than with a text-button
			// position. GetAlertViewLocalPosBtnClose places it inset from the panel's top-right
			// corner.
			AddAlertViewBtnClose(goAlertView, "btn_close", popupViewMode, indexBtnClose);
		}
		
		// ************
		alertView.gameObject.SetActive(false);
		
		// Parents the alert under the popup container, centres it, and moves it to the popup
		// layer.
		DoPostInit(goAlertView, PopupViewType.AlertView);

		return alertView;
	}

	public ZGDfiActivityView CreateActivityView(ZGDfiLocalizedString message, 
	                                              bool showBg, 
	                                              Action<ZGDfiActivityView> funcDoClickedBtnCancel, 
	                                              ZGDfiLocalizedString cancelBtnTitle) {
		// The mode is always SingleBtn because the array has one element even when cancelBtnTitle
		// is null. The panel is therefore 420×340 with or without a cancel button.
		PopupViewMode popupViewMode = GetPopupViewMode(new ZGDfiLocalizedString[1] { cancelBtnTitle });
		
		// Sets up the root as in CreateAlertView, but without an AudioSource or a sound switcher.
		GameObject goActivityView = new GameObject("activity_view");
		goActivityView.AddComponent<UIPanel>();
		goActivityView.AddComponent<ZGDfiUiGridCellController>();
		ZGDfiActivityView activityView = goActivityView.AddComponent<ZGDfiActivityView>();

		// Backdrop and trigger collider are built as in CreateAlertView. Here showBg has no
		// default and must be supplied by the caller.
		GameObject sptFading = AddPopupViewSlicedSprite(goActivityView, "spt_fading", "spt_back1", -1, showBg);
		BoxCollider boxCollider = sptFading.AddComponent<BoxCollider>();
		boxCollider.center = Vector3.zero;
		boxCollider.size = new Vector3(1500, 1000, 0);
		boxCollider.isTrigger = true;

		sptFading.transform.parent = goActivityView.transform;
		sptFading.transform.localPosition = Vector3.zero;
		sptFading.transform.localScale = new Vector3(1500, 1000, -0.8f);
		// The cancel callback is stored on the view whether or not a cancel button is created
		// below.
		activityView.eventClickedBtnCancel = funcDoClickedBtnCancel;
		AddPopupViewBack(goActivityView, popupViewMode);
		// The message is placed as in CreateAlertView but 50 higher, at (−150, 170 − 50 = 120,
		// −1).
		GameObject goLblMessage = AddPopupViewMultiLineLabel(goActivityView, "lbl_message", message, 4, (int)GetPopupViewDimBack(popupViewMode).x - 120, 64, _textAssetText, _colorLbl);
		goLblMessage.transform.localPosition = new Vector3(-(GetPopupViewDimBack(popupViewMode).x - 120) / 2, GetPopupViewDimBack(popupViewMode).y / 2 - 50, -1);
		// Two 100×100 sprites sit at the panel centre, both at depth 0 and z −1.
		GameObject goSptBack = AddPopupViewSlicedSprite(goActivityView, "spt_preloader_face", "spt_icon_activity4", 0, true);
		goSptBack.transform.localPosition = new Vector3(0, 0, -1);
		goSptBack.transform.localScale = new Vector3(100, 100, 1);
		GameObject goSptPreloader = AddPopupViewSlicedSprite(goActivityView, "spt_preloader", "spt_icon_activity3", 0, true);
		goSptPreloader.transform.localPosition = new Vector3(0, 0, -1);
		goSptPreloader.transform.localScale = new Vector3(100, 100, 1);
		// The view keeps a reference only to the preloader sprite; the face sprite added just
		// before is not passed on.
		activityView.goSptPreloader = goSptPreloader;
		// A null title creates no button. Otherwise the button sits at −110 + 10 = −100 with tag 0
		// and gets the back-button monitor.
		if (cancelBtnTitle != null) {
			int posYBtnNormal = GetPopupViewPosYBtnNormal(popupViewMode);
			AddPopupViewBtn(goActivityView, "btn_activity_view", cancelBtnTitle, new Vector3(0, posYBtnNormal + 10, -1), 0, new ZIndex(1, 1), true);
		}
		// ************
		activityView.gameObject.SetActive(false);
		
		// Centred and moved to the popup layer like the other views.
		DoPostInit(goActivityView, PopupViewType.ActivityView, PopupViewAlignment.Center);

		return activityView;
	}
	
	// *******************
	// ================================           ===================================
	// vvvvvvvvvvvvvvvvvvvvvv DIALOG ALERT VIEW vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv
	// ================================           ===================================
	public ZGDfiAlertView CreateAlertViewCharacterInfo(ZGDfiLocalizedString title, 
																				ZGDfiLocalizedString message, 
																				string sptName,
	                                              Action<ZGDfiAlertView, int> funcClickBtnAtIndex,
																				int indexBtnClose = -1, 
																				params ZGDfiLocalizedString[] btnTitles) {
		// From here on, dialogs come from prefabs in Resources. The instance keeps its prefab
		// layout; only texts, icons, tags and callbacks are filled in.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_character_info"));
		// GetComponent returns the first ZGDfiAlertView on the root, which may be a subtype. The
		// login popups below look up their subtypes directly.
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		// Both lists come from the same scan of the instance and hold the same controls. Labels
		// are looked up in the second list; the icon and buttons are looked up in the first.
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		List<ZGDfiPopupViewControl> listPopupViewGrouppedControl = GetPopupViewControls(goAlertView);

		// Lookup needs both the control type and the GameObject name to match. If no control
		// matches, Find returns null and the next line throws.
		ZGDfiLabel lblTitle = GetLabel(listPopupViewGrouppedControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);

		ZGDfiLabel lblMessage = GetLabel(listPopupViewGrouppedControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);

		// Swaps only the sprite name, within the atlas the prefab's UISprite already uses.
		SetIcon(listPopupViewControl, ZGDfiPopupViewControlType.Icon, "spt_icon_character", sptName);

		// Needs at least one title. Only btnTitles[0] is read, and any further titles are ignored.
		// The close button gets no new label and keeps indexBtnClose, −1 by default, as its tag.
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_alert_view0", 0, alertView, btnTitles[0]);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", indexBtnClose, alertView, null);
		// ************
		goAlertView.gameObject.SetActive(false);
		// ************
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewCharacterUnlock(ZGDfiLocalizedString title, 
	                                            										ZGDfiLocalizedString message, 
																				string sptName,
	                                              Action<ZGDfiAlertView, int> funcClickBtnAtIndex,
	                                            										int indexBtnClose = -1, 
	                                            										params ZGDfiLocalizedString[] btnTitles) {
		// Same steps as CreateAlertViewCharacterInfo plus a second button, so btnTitles must hold
		// at least two entries. The tags are 0, 1 and indexBtnClose.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_character_unlock"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;

		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		List<ZGDfiPopupViewControl> listPopupViewGrouppedControl = GetPopupViewControls(goAlertView);
		
		ZGDfiLabel lblTitle = GetLabel(listPopupViewGrouppedControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);
		
		ZGDfiLabel lblMessage = GetLabel(listPopupViewGrouppedControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);

		SetIcon(listPopupViewControl, ZGDfiPopupViewControlType.Icon, "spt_icon_character", sptName);
		
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_alert_view0", 0, alertView, btnTitles[0]);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_alert_view1", 1, alertView, btnTitles[1]);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", indexBtnClose, alertView, null);
		// ************
		goAlertView.gameObject.SetActive(false);
		
		// ************
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}

	public ZGDfiAlertView CreateAlertViewSkillUpgrade(ZGDfiLocalizedString title, 
	                                            									ZGDfiLocalizedString message, 
	                                              int skillLevel,
																				string sptName,
	                                              Action<ZGDfiAlertView, int> funcClickBtnAtIndex,
	                                            									int indexBtnClose = -1, 
	                                            									params ZGDfiLocalizedString[] btnTitles) {
		// One labelled button plus a close button. The skill icon is set through a control list
		// gathered a second time after the buttons, which holds the same controls as the first.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_skill_upgrade"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);

		ZGDfiLabel lblTitle = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);

		ZGDfiLabel lblMessage = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);

		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_alert_view", 0, alertView, btnTitles[0]);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", indexBtnClose, alertView, null);

		List<ZGDfiPopupViewControl> listPopupViewSkillIcon = GetPopupViewControls(goAlertView);
		SetIcon(listPopupViewSkillIcon, ZGDfiPopupViewControlType.Icon, "spt_skill", sptName);
		// ************
		goAlertView.gameObject.SetActive(false);
		
		// ************
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}

	public ZGDfiAlertView CreateAlertViewLevelUp(ZGDfiLocalizedString title, 
	                                              ZGDfiLocalizedString messageLevelup, 
	                                              ZGDfiLocalizedString messagePremium, 
	                                              ZGDfiLocalizedString messageTraitPoints, 
	                                              ZGDfiLocalizedString featureUnlockedMessage, 
	                                              Action<ZGDfiAlertView, int> funcClickBtnAtIndex, 
	                                              int indexBtnClose = -1, 
	                                              params ZGDfiLocalizedString[] btnTitles) {
		// Fills four message labels, each found by its own object name under the Message control
		// type.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_levelup"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);

		ZGDfiLabel lblTitle = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);

		ZGDfiLabel lblMessageLevelup = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message_levelup");
		lblMessageLevelup.SetLocalizedText(messageLevelup);

		ZGDfiLabel lblMessagePremium = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message_premium_received");
		lblMessagePremium.SetLocalizedText(messagePremium);

		ZGDfiLabel lblMessageTraitPoints = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message_trait_points");
		lblMessageTraitPoints.SetLocalizedText(messageTraitPoints);

		ZGDfiLabel lblFeatureUnlocked = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message_feature_unlocked");
		// featureUnlockedMessage may be null; the label is then blanked by writing empty raw text
		// instead of going through localisation. The other three messages have no such check.
		if (featureUnlockedMessage != null) {
			lblFeatureUnlocked.SetLocalizedText(featureUnlockedMessage);
		} else {
			lblFeatureUnlocked.text = string.Empty;
		}

		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_alert_view", 0, alertView, btnTitles[0]);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", indexBtnClose, alertView, null);
		// ************
		goAlertView.gameObject.SetActive(false);
		
		// ************
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewSkillMaxed(ZGDfiLocalizedString title, 
	                                            ZGDfiLocalizedString message, 
	                                            int skillLevel, 
	                                            string sptName,
	                                            Action<ZGDfiAlertView, int> funcClickBtnAtIndex, 
	                                            int indexBtnClose = -1) {
		// Only the close button is wired, with tag indexBtnClose; there is no labelled button.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_skill_maxed"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		List<ZGDfiPopupViewControl> listPopupViewGrouppedControl = GetPopupViewControls(goAlertView);

		ZGDfiLabel lblTitle = GetLabel(listPopupViewGrouppedControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);

		ZGDfiLabel lblMessage = GetLabel(listPopupViewGrouppedControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);

		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", indexBtnClose, alertView, null);

		SetIcon(listPopupViewControl, ZGDfiPopupViewControlType.Icon, "spt_skill", sptName);
		// ************
		goAlertView.gameObject.SetActive(false);
		
		// ************
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewSkillLocked(ZGDfiLocalizedString title, 
	                                         ZGDfiLocalizedString message, 
	                                         int skillLevel,
	                                         int minPlayerLevel,
	                                         ZGDfiLocalizedString parentSkillName,
	                                         Action<ZGDfiAlertView, int> funcClickBtnAtIndex, 
	                                         int indexBtnClose = -1) {
		// The level line is built from the menu_skill_locked_level format key with minPlayerLevel.
		// The parent skill's name, already localised, goes into its own label.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_skill_locked"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);

		ZGDfiLabel lblTitle = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);
		
		ZGDfiLabel lblMessage = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);
		
		ZGDfiLabel lblLevel = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message_level");
		lblLevel.SetLocalizedText(ZLocUtility.StringFormat("menu_skill_locked_level", minPlayerLevel));

		ZGDfiLabel lblSkill = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message_skill");
		lblSkill.SetLocalizedText(parentSkillName);

		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", indexBtnClose, alertView, null);
		// ************
		goAlertView.gameObject.SetActive(false);
		
		// ************
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	// *********
	public ZGDfiAlertView CreateLoginPopupMain(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = false) {
		// The login entry popup. showBackGround, false by default, decides whether the prefab's
		// spt_fading backdrop is drawn.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_login_main"));
		EnableAlertViewBackGround(goAlertView, showBackGround);

		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;

		// Controls are gathered while the instance is still active. GetComponentsInChildren
		// without includeInactive skips inactive objects, so a scan after SetActive(false) would
		// find nothing and InitBtn would throw.
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		goAlertView.gameObject.SetActive(false);

		// Three fixed buttons keep their prefab labels and are tagged 0 (create), 1 (login) and 2
		// (guest).
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_create", 0, alertView, null);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_login", 1, alertView, null);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_guest", 2, alertView, null);

		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);

		return alertView;
	}

	public ZGDfiAlertView CreateLoginPopupUser(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = false) {
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_login_user"));
		EnableAlertViewBackGround(goAlertView, showBackGround);

		// The view is looked up as the sign-in subtype. If the prefab lacks that component,
		// GetComponent returns null and the next line throws.
		ZGDfiAlertViewLoginSignIn alertView = goAlertView.GetComponent<ZGDfiAlertViewLoginSignIn>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		goAlertView.gameObject.SetActive(false);
		
		// Back, next and close carry tags 0, 1 and 2; here close is an ordinary indexed button
		// with no indexBtnClose parameter.
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_back", 0, alertView, null);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_next", 1, alertView, null);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", 2, alertView, null);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateLoginPopupCreate(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = false) {
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_login_create"));
		EnableAlertViewBackGround(goAlertView, showBackGround);

		// Same buttons and tags as the sign-in popup, but the view is looked up as
		// ZGDfiAlertViewLoginCreate.
		ZGDfiAlertViewLoginCreate alertView = goAlertView.GetComponent<ZGDfiAlertViewLoginCreate>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		goAlertView.gameObject.SetActive(false);
		
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_back", 0, alertView, null);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_next", 1, alertView, null);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", 2, alertView, null);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}

	public ZGDfiAlertView CreatePlayerRenamePopup(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = false) {
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_player_rename"));
		EnableAlertViewBackGround(goAlertView, showBackGround);
		
		ZGDfiAlertViewPlayerRename alertView = goAlertView.GetComponent<ZGDfiAlertViewPlayerRename>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		goAlertView.gameObject.SetActive(false);
		
		// OK is tag 0 and close is tag 1.
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_ok", 0, alertView, null);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_close", 1, alertView, null);
		
		// Aligned Up, so DoPostInit places it 140 above the container centre instead of at 0.
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Up);
		
		return alertView;
	}

	public ZGDfiAlertView CreateDailyRewardPopup(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = false) {
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_daily_reward"));
		EnableAlertViewBackGround(goAlertView, showBackGround);
		
		ZGDfiAlertViewDailyReward alertView = goAlertView.GetComponent<ZGDfiAlertViewDailyReward>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		goAlertView.gameObject.SetActive(false);
		
		// Only an OK button, with tag 0.
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_ok", 0, alertView, null);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	// *******
	public ZGDfiAlertView CreateAlertViewHelp(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, ZGDfiHelpType helpType, int indexBtn) {
		GameObject goAlertView = null;
		// Each help type loads its own prefab. All of them share the button name btn_alert_view0,
		// whose tag is the caller's indexBtn.
		switch (helpType) {
			case ZGDfiHelpType.Movement:
				goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_help_movement"));
				break;
			case ZGDfiHelpType.Attack:
				goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_help_attack"));
				break;
			case ZGDfiHelpType.Defence:
				goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_help_defence"));
				break;
			case ZGDfiHelpType.None:
				break;
		}
		
		// The view's callback is set first, then the help button is tagged with this same view as
		// its buttonDelegate.
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;

		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_alert_view0", indexBtn, alertView, null);
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	// ========================================
	public ZGDfiAlertView CreateAlertViewHiScriptMessage(ZGDfiLocalizedString message) {
		// A message-only popup: no callback is assigned and no button is tagged, so any buttons
		// keep whatever the prefab gives them.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_hiscript_message"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		ZGDfiLabel lblMessage = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewHiScriptPopupSimple(ZGDfiLocalizedString message, Action<ZGDfiAlertView, int> funcClickBtnAtIndex) {
		// Sets the message and the callback only; the prefab's buttons are not retagged here.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_hiscript_popup_simple"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		ZGDfiLabel lblMessage = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewHiScriptPopupAlternative(ZGDfiLocalizedString message, ZGDfiLocalizedString btnYes, ZGDfiLocalizedString btnNo, Action funcClickBtnYes, Action funcClickBtnNo) {
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_hiscript_popup_alternative"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		// Adapts the two parameterless actions to the index callback. Tag 0 (btn_no) calls
		// funcClickBtnNo, tag 1 (btn_yes) calls funcClickBtnYes, and any other index does nothing.
		// The actions are called without a null check, so each must be set for its button to work.
		Action<ZGDfiAlertView, int> btnDelegate = (ZGDfiAlertView view, int index) => {
			switch (index)
			{
			case 0:
				funcClickBtnNo();
				break;
			case 1:
				funcClickBtnYes();
				break;
			default:
				break;
			}
		};
		// The view stores this adapter, not the caller's actions.
		alertView.eventDoClickedBtnAtIndex = btnDelegate;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		// These tags must match the switch above: 0 for no and 1 for yes.
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_no", 0, alertView, btnNo);
		InitBtn(listPopupViewControl, ZGDfiPopupViewControlType.Btn, "btn_yes", 1, alertView, btnYes);

		ZGDfiLabel lblMessage = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	// =====================
	public ZGDfiAlertView CreateAlertViewForceTraitUpgrade(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int coinCount, Action<ZGDfiAlertView, int> funcClickBtnAtIndex) {
		// The coin count is shown through the common_format_string localisation key rather than as
		// raw text.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_force_trait_upgrade"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);

		ZGDfiLabel lblTitle = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);

		ZGDfiLabel lblMessage = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);
		
		ZGDfiLabel lblCoin = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_coin");
		lblCoin.SetLocalizedText(ZLocUtility.StringFormat("common_format_string", coinCount));
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewEnergyFill(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int coinCount, Action<ZGDfiAlertView, int> funcClickBtnAtIndex) {
		// Same label setup as CreateAlertViewForceTraitUpgrade, applied to a different prefab.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_energy_fill"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		ZGDfiLabel lblTitle = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);

		ZGDfiLabel lblMessage = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);

		ZGDfiLabel lblCoin = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_coin");
		lblCoin.SetLocalizedText(ZLocUtility.StringFormat("common_format_string", coinCount));
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	// ==========================
	public ZGDfiAlertView CreateAlertViewLeagueReward(ZGDfiLocalizedString title, ZGDfiLocalizedString messagePosition, ZGDfiLocalizedString messageReward, int premiumCount, Action<ZGDfiAlertView, int> funcClickBtnAtIndex) {
		// Position and reward are separate labels, and premiumCount goes through the same format
		// key as the coin popups.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_league_reward"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		ZGDfiLabel lblTitle = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);

		ZGDfiLabel lblMessagePosition = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message_position");
		lblMessagePosition.SetLocalizedText(messagePosition);
		
		ZGDfiLabel lblMessageReward = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message_reward");
		lblMessageReward.SetLocalizedText(messageReward);
		
		ZGDfiLabel lblPremium = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_premium");
		lblPremium.SetLocalizedText(ZLocUtility.StringFormat("common_format_string", premiumCount));
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewPremiumPackPurchase(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int premiumCount, Action<ZGDfiAlertView, int> funcClickBtnAtIndex) {
		// Same fields as the energy popup, with a premium count instead of coins.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_premium_pack_purchase"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		ZGDfiLabel lblTitle = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		lblTitle.SetLocalizedText(title);
		
		ZGDfiLabel lblMessage = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_message");
		lblMessage.SetLocalizedText(message);
		
		ZGDfiLabel lblPremium = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Message, "lbl_premium");
		lblPremium.SetLocalizedText(ZLocUtility.StringFormat("common_format_string", premiumCount));
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	// ===========================================
	public ZGDfiAlertView CreateAlertViewServerSelect(Action<ZGDfiAlertView, int> funcClickBtnAtIndex) {
		// Only the callback is wired; buttons and content come from the prefab as saved.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_server_select"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewPlayerFind(Action<ZGDfiAlertView, int> funcClickBtnAtIndex) {
		// Wired the same minimal way as the server-select popup.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_player_find"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}

	public ZGDfiAlertView CreateAlertViewFriendInvite(Action<ZGDfiAlertView, int> funcClickBtnAtIndex) {
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load("alert_view_friend_invite"));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;

		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		goAlertView.gameObject.SetActive(false);
		
		// With shouldChangeMask false, the hierarchy keeps the layers the prefab was saved with
		// instead of moving to the popup layer.
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center, false);

		return alertView;
	}

	public ZGDfiAlertView CreateAlertViewInterstitial(ZGDfiMenuInterstitialType interstitialType, string prefabName, 
		Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose = -1) {
		
		// Loads a prefab named by the caller. The cast below needs its view to be a
		// ZGDfiAlertViewInterstitial, or it throws InvalidCastException.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load(prefabName));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		ZGDfiAlertViewInterstitial alertViewInterstitial = (ZGDfiAlertViewInterstitial)alertView;

		// The interstitial type is stored on the view before it is deactivated and parented.
		alertViewInterstitial.interstitialType = interstitialType;

		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);

		return alertView;
	}
	
	public ZGDfiAlertView CreateAlertViewBundle(ZGDfiBundle bundle, string prefabName,
		Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose = -1) {
		
		// Loads a prefab named by the caller; its view must be a ZGDfiAlertViewBundle for the cast
		// below.
		GameObject goAlertView = (GameObject)GameObject.Instantiate(Resources.Load(prefabName));
		ZGDfiAlertView alertView = goAlertView.GetComponent<ZGDfiAlertView>();
		alertView.eventDoClickedBtnAtIndex = funcClickBtnAtIndex;
		
		List<ZGDfiPopupViewControl> listPopupViewControl = GetPopupViewControls(goAlertView);
		
		ZGDfiLabel lblTitle = GetLabel(listPopupViewControl, ZGDfiPopupViewControlType.Title, "lbl_title");
		// The title is the localised lookup of the bundle's nameKey; SetData then receives the
		// whole bundle.
		var locNameKey = TalmeTro.ZLocUtility.String(bundle.nameKey);
		lblTitle.SetLocalizedText(locNameKey);
		
		ZGDfiAlertViewBundle alertViewBundle = (ZGDfiAlertViewBundle)alertView;
		alertViewBundle.SetData(bundle);
		
		goAlertView.gameObject.SetActive(false);
		
		DoPostInit(goAlertView, PopupViewType.AlertView, PopupViewAlignment.Center);
		
		return alertView;
	}

	// *********
	private static void EnableAlertViewBackGround(GameObject alertView, bool enable) {
		// Toggles only the UISlicedSprite on the spt_fading child; the GameObject and anything
		// else on it stay active.
		GameObject sptFading = alertView.FindChildRecursively("spt_fading");
		UISlicedSprite uiSptFading = sptFading.GetComponent<UISlicedSprite>();
		uiSptFading.enabled = enable;
	}

	//================================
	static void SetLabelTtf(List<ZGDfiPopupViewControl> list, ZGDfiPopupViewControlType controlType, string goName, string text) {
		// Writes raw text, not localised text, into the first control that matches both type and
		// name.
		ZGDfiPopupViewControl popupViewElement = list.Find((item) => item.controlType == controlType && item.gameObject.name == goName);
		ZGDfiLabel label = popupViewElement.GetComponent<ZGDfiLabel>();
		label.text = text;
	}

	static ZGDfiLabel GetLabel(List<ZGDfiPopupViewControl> list, ZGDfiPopupViewControlType controlType, string goName) {
		// If two controls share both type and name, the first in list order wins, which is the
		// hierarchy order of GetComponentsInChildren.
		ZGDfiPopupViewControl popupViewElement = list.Find((item) => item.controlType == controlType && item.gameObject.name == goName);
		ZGDfiLabel label = popupViewElement.GetComponent<ZGDfiLabel>();
		return label;
	}
	
	static void SetIcon(List<ZGDfiPopupViewControl> list, ZGDfiPopupViewControlType controlType, string goName, string spriteName) {
		// Changes only the sprite name; the atlas stays whatever the prefab's UISprite holds.
		ZGDfiPopupViewControl popupViewControl = list.Find((item) => item.controlType == controlType && item.gameObject.name == goName);
		UISprite sptControl = popupViewControl.GetComponent<UISprite>();
		sptControl.spriteName = spriteName;
	}
	
	static void InitBtn(List<ZGDfiPopupViewControl> list, ZGDfiPopupViewControlType controlType, string goName, int buttonIndex, ZGDfiAlertView alertView, 
		ZGDfiLocalizedString text) {
		// A null text leaves the button's label untouched, which is how close buttons and
		// prefab-labelled buttons keep their own text.
		ZGDfiPopupViewControl popupViewElement = list.Find((item) => item.controlType == controlType && item.gameObject.name == goName);
		if (text != null) {
			// Transform.Find with a plain name searches only direct children, so the label must be
			// named exactly label, one level below the button.
			Transform tfLabel = popupViewElement.transform.Find("label");
			ZGDfiLabel label = tfLabel.GetComponent<ZGDfiLabel>();
			label.SetLocalizedText(text);
		}
		ZGDfiPopupViewBtn btn = popupViewElement.GetComponent<ZGDfiPopupViewBtn>();
		// The tag is the index as a decimal string, so −1 becomes "-1". Here the view is set
		// directly as buttonDelegate, whereas code-built buttons set goDelegate to the popup root.
		btn.buttonTag = buttonIndex.ToString();
		btn.buttonDelegate = alertView;
	}
	
	static List<ZGDfiPopupViewControl> GetPopupViewControls(GameObject alertView) {
		// The scan includes a control on the root itself and returns only active objects. Copying
		// the results into a List is what makes the Find lookups possible.
		ZGDfiPopupViewControl[] sctControls = alertView.GetComponentsInChildren<ZGDfiPopupViewControl>();
		List<ZGDfiPopupViewControl> list = new List<ZGDfiPopupViewControl>();
		foreach (ZGDfiPopupViewControl elem in sctControls) {
			list.Add(elem);
		}
		return list;
	}
	
	/// <summary>
	/// Sets up a wrapping label with the text asset, font size, line width, an upper-left anchor,
	/// centred justification, 0.8 line spacing, the colour and then the localised text. It zeroes
	/// the world position, not the local one; callers set localPosition afterwards.
	/// </summary>
	GameObject AddPopupViewMultiLineLabel(GameObject parent, string name, ZGDfiLocalizedString localizedString, int maxLineCount, int lineWidth, int size, TextAsset textAsset, Color color) {
		GameObject goNode = new GameObject(name);
		goNode.transform.parent = parent.transform;
		goNode.transform.position = Vector3.zero;
		goNode.transform.localScale = Vector3.one;
		ZGDfiLabel lblMessage = goNode.AddComponent<ZGDfiLabel>();
		lblMessage.textAsset = textAsset;
		lblMessage.fontSize = size;
		lblMessage.lineWidth = lineWidth;
		lblMessage.textAnchor = TextAnchor.UpperLeft;
		lblMessage.justification = FlyingText3D.Justify.Center;
		lblMessage.lineSpacing = 0.8f;
		lblMessage.UpdateColor(color);
		lblMessage.SetLocalizedText(localizedString);
		
		return goNode;
	}

	/// <summary>
	/// Single-line version without width, anchor or spacing settings; it returns the node it
	/// created.
	/// </summary>
	GameObject AddPopupViewLabel(GameObject parent, string name, ZGDfiLocalizedString localizedString, int size, TextAsset textAsset, Color color) {
		GameObject goNode = new GameObject(name);
		goNode.transform.parent = parent.transform;
		goNode.transform.position = Vector3.zero;
		goNode.transform.localScale = Vector3.one;
		ZGDfiLabel lblMessage = goNode.AddComponent<ZGDfiLabel>();
		lblMessage.textAsset = textAsset;
		lblMessage.fontSize = size;
		lblMessage.UpdateColor(color);
		lblMessage.SetLocalizedText(localizedString);
		
		return lblMessage.gameObject;
	}
	
	/// <summary>
	/// Creates a sliced sprite from the shared atlas at the parent's origin with scale one. Callers
	/// override the scale after MakePixelPerfect, so their explicit sizes take effect. Depth orders
	/// drawing within the panel: −1 for the backdrop, 0 for the back and preloader, 1 for button
	/// faces.
	/// </summary>
	GameObject AddPopupViewSlicedSprite(GameObject parent, string name, string spriteName, int depth = 0, bool showBg = true) {
		GameObject goSlicedSprite = new GameObject(name);
		UISlicedSprite slicedSprite = goSlicedSprite.AddComponent<UISlicedSprite>();
		slicedSprite.atlas = _uiAtlas;
		slicedSprite.spriteName = spriteName;
		slicedSprite.MakePixelPerfect();
		slicedSprite.color = Color.white;
		slicedSprite.transform.parent = parent.transform;
		slicedSprite.transform.localPosition = Vector3.zero;
		slicedSprite.depth = depth;
		goSlicedSprite.transform.localScale = Vector3.one;
		
		// With showBg false only the component is disabled; the GameObject stays active and can
		// still carry colliders.
		slicedSprite.enabled = showBg;

		return goSlicedSprite;
	}
	
	/// <summary>
	/// Popups always sit at x 0. y comes from the alignment, and z is 2 below the smallest z among
	/// the container's children, with 0 as the ceiling.
	/// </summary>
	Vector3 GetPopupViewLocalPos(PopupViewType popupViewType, PopupViewAlignment alignment) {
		// This runs from DoPostInit after the popup has been parented, so the popup's own current
		// local z also counts towards the minimum.
		float childLocalPosZMin = GetChildLocalPosZMin();

		float z = 0;
		switch (popupViewType) {
			case PopupViewType.AlertView:
				// Both view types get the same offset. For example, children at z 0, −2 and −4
				// give a minimum of −4, so the new popup gets z −6.
				z = -2 + childLocalPosZMin;
				break;
			case PopupViewType.ActivityView:
				z = -2 + childLocalPosZMin;
				break;
		}

		float y = 0;
		switch (alignment) {
		case PopupViewAlignment.Center:
			y = 0;
			break;
		case PopupViewAlignment.Up:
			y = 140;
			break;
		}

		return new Vector3(0, y, z);
	}

	float GetChildLocalPosZMin() {
		// Because the search starts at 0, a container with no children, or only children at z ≥ 0,
		// yields 0 and the popup gets z −2.
		float childLocalPosZMin = 0;
		// The container comes from ZGDfiPopupViewController, so each new popup's z is set against
		// every popup still attached there.
		Transform tfPopupViewContainer = ZGDfiPopupViewController.instance.popupViewContainer.transform;
		for (int i = 0; i < tfPopupViewContainer.childCount; ++i) {
			Transform tfChild = tfPopupViewContainer.GetChild(i);
			float zChild = tfChild.transform.localPosition.z;
			if (childLocalPosZMin > zChild) {
				childLocalPosZMin = zChild;
			}
		}
		return childLocalPosZMin;
	}
	
	/// <summary>
	/// A small image button that uses the close sprite for its normal, hover and pressed states. It
	/// has a 160×120 trigger collider and a UIButtonSound that plays the chosen clip at volume and
	/// pitch 1.
	/// </summary>
	GameObject AddPopupViewBtnSmall(GameObject parent, string name, AudioSourceType audioSourceType) {
		GameObject goNode = new GameObject(name);
		BoxCollider boxCollider = goNode.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(0, 0, 0);
		boxCollider.size = new Vector3(160, 120, 0);
		boxCollider.isTrigger = true;
		
		goNode.transform.parent = parent.transform;
		goNode.transform.localPosition = Vector3.zero;;
		goNode.transform.localScale = Vector3.one;
		
		GameObject goSptBtn = AddPopupViewSlicedSprite(goNode, "Background", _sptBtnClose, 1, true);
		goSptBtn.transform.localScale = _sizeBtnSmall;
		
		UIImageButton imageButton = goNode.AddComponent<UIImageButton>();
		imageButton.normalSprite = _sptBtnClose;
		imageButton.hoverSprite = _sptBtnClose;
		imageButton.pressedSprite = _sptBtnClose;
		imageButton.enabled = true;
		
		UIButtonSound sndButton = goNode.AddComponent<UIButtonSound>();
		sndButton.audioClip = GetPopupViewAudioClip(audioSourceType);
		sndButton.volume = 1;
		sndButton.pitch = 1;
		
		return goNode;
	}
	
	/// <summary>
	/// Returns the clip of the matching AudioSource loaded in DoLoad. All three enum values are
	/// mapped; any other value leaves audioSource null, and reading .clip then throws.
	/// </summary>
	AudioClip GetPopupViewAudioClip(AudioSourceType audioSourceType) {
		AudioSource audioSource = null;
		switch (audioSourceType) {
		case AudioSourceType.Show:
			audioSource = _showAudioSource;
			break;
		case AudioSourceType.BtnClickNormal:
			audioSource = _btnClickNormalAudioSource;
			break;
		case AudioSourceType.BtnClickLocked:
			audioSource = _btnClickLockedAudioSource;
			break;
		}
		return audioSource.clip;
	}
	
	/// <summary>
	/// Builds a container with one back sprite. ZeroBtn and SingleBtn scale the sprite to 420×340.
	/// TwoBtn scales it to 580×450 and raises it by 10. ThreeBtn leaves the sprite at scale one and
	/// scales the container to 420×675 instead.
	/// </summary>
	void AddPopupViewBack(GameObject goAlertView, PopupViewMode mode) {
		GameObject goContainerBack = new GameObject("container_back");
		goContainerBack.transform.parent = goAlertView.transform;
		goContainerBack.transform.localPosition = Vector3.zero;
		goContainerBack.transform.localScale = Vector3.one;
		GameObject goSptBack = AddPopupViewSlicedSprite(goContainerBack, "spt_back_up_left", "spt_back34", 0, true);
		goSptBack.transform.localPosition = Vector3.zero;
		goSptBack.transform.localScale = Vector3.one;
		switch (mode) {
			case PopupViewMode.ZeroBtn:
			case PopupViewMode.SingleBtn:
				goSptBack.transform.localScale = _backSizeSingleBtnMode;
				goSptBack.transform.localPosition = Vector3.zero;
				break;
			case PopupViewMode.TwoBtn:
				goSptBack.transform.localScale = _backSizeTwoBtnMode;
				goSptBack.transform.localPosition = new Vector3(0, 10, 0);
				break;
			case PopupViewMode.ThreeBtn:
				goContainerBack.transform.localScale = _backSizeThreeBtnMode;
				break;
		}
	}
	
	/// <summary>
	/// Builds a back from four quarters of one sprite, mirrored by a negative x scale on the right
	/// side and a negative y scale on the bottom. Each quarter is 286×220, placed at x ±(143 − 0.5)
	/// = ±142.5 so neighbours overlap by one unit, and at y 120 and 120 − 220 = −100.
	/// </summary>
	void AddPopupViewSptBack(GameObject containerBack) {
		GameObject sptBackUpLeft = AddPopupViewSlicedSprite(containerBack, "spt_back_up_left", "spt_back2", 0, true);
		sptBackUpLeft.transform.localPosition = new Vector3(-_sptBackSize.x / 2 + 0.5f, 120, 0);
		sptBackUpLeft.transform.localScale = _sptBackSize;
		
		GameObject sptBackUpRight = AddPopupViewSlicedSprite(containerBack, "spt_back_up_right", "spt_back2", 0, true);
		sptBackUpRight.transform.localPosition = new Vector3(_sptBackSize.x / 2 - 0.5f, 120, 0);
		sptBackUpRight.transform.localScale = new Vector3(-_sptBackSize.x, _sptBackSize.y, _sptBackSize.z);
		
		GameObject sptBackDownLeft = AddPopupViewSlicedSprite(containerBack, "spt_back_down_left", "spt_back2", 0, true);
		sptBackDownLeft.transform.localPosition = new Vector3(-_sptBackSize.x / 2 + 0.5f, 120 - _sptBackSize.y, 0);
		sptBackDownLeft.transform.localScale = _sptBackSize;
		sptBackDownLeft.transform.localScale = new Vector3(_sptBackSize.x, -_sptBackSize.y, _sptBackSize.z);
		
		GameObject sptBackDownRight = AddPopupViewSlicedSprite(containerBack, "spt_back_down_right", "spt_back2", 0, true);
		sptBackDownRight.transform.localPosition = new Vector3(_sptBackSize.x / 2 - 0.5f, 120 - _sptBackSize.y, 0);
		sptBackDownRight.transform.localScale = _sptBackSize;
		sptBackDownRight.transform.localScale = new Vector3(-_sptBackSize.x, -_sptBackSize.y, _sptBackSize.z);
	}
	
	/// <summary>
	/// Builds a labelled button: a trigger collider on the node, a background child at depth 1 and
	/// a label 15 below centre. ZGDfiPopupViewBtn then receives the background as its target, the
	/// three state sprites and label colours, both click clips, the index tag, and the popup root
	/// as goDelegate.
	/// </summary>
	void AddPopupViewBtn(GameObject parent, string name, ZGDfiLocalizedString text, Vector3 localPosition, int btnIndex, ZIndex gamepadCellPos, bool shouldAddGridCellBtnBack) {
		GameObject goNode = new GameObject(name);
		goNode.transform.parent = parent.transform;
		BoxCollider boxCollider = goNode.AddComponent<BoxCollider>();
		boxCollider.center = Vector3.zero;
		// This size repeats _sizeBtnNormal numerically; if the button size changes, both values
		// need updating to keep the hit area and the drawn area aligned.
		boxCollider.size = new Vector3(222, 86, 0);
		boxCollider.isTrigger = true;
		goNode.transform.localPosition = Vector3.zero;;
		goNode.transform.localScale = Vector3.one;
		
		GameObject goSptBtn = AddPopupViewSlicedSprite(goNode, "Background", _sptBtnNormal, 1, true);
		goSptBtn.transform.localScale = _sizeBtnNormal;
		
		GameObject goLblBtn = AddPopupViewLabel(goNode, "label", text, 64, _textAssetText, _colorBtnLblNormal);
		// The label is pulled 15 down from the node centre; its anchor is left at the label's
		// default.
		goLblBtn.transform.localPosition = new Vector3(0, -15, 0);

		//****
		goNode.transform.localPosition = localPosition;
		ZGDfiLabel label = goLblBtn.GetComponent<ZGDfiLabel>();
		ZGDfiPopupViewBtn btn = goNode.AddComponent<ZGDfiPopupViewBtn>();
		UISprite sptBtn = goSptBtn.GetComponent<UISprite>();
		btn.target = sptBtn;
		// Sets the target's atlas to the shared atlas again, the same one AddPopupViewSlicedSprite
		// assigned.
		btn.target.atlas = _uiAtlas;
		btn.sptNormal = _sptBtnNormal;
		btn.sptPressed = _sptBtnPressed;
		btn.sptLocked = _sptBtnLocked;
		btn.label = label;
		btn.colorLblNormal = _colorBtnLblNormal;
		btn.colorLblPressed = _colorBtnLblPressed;
		btn.colorLblLocked = _colorBtnLblLocked;
		btn.audioClipNormal = GetPopupViewAudioClip(AudioSourceType.BtnClickNormal);
		btn.audioClipLocked = GetPopupViewAudioClip(AudioSourceType.BtnClickLocked);
		btn.volume = 1;
		btn.pitch = 1;
		btn.buttonType = ZGDfiPopupViewBtn.BtnType.Submit;
		btn.buttonTag = btnIndex.ToString();
		// The root is the object holding the ZGDfiAlertView in CreateAlertView and the
		// ZGDfiActivityView in CreateActivityView.
		btn.goDelegate = parent;

		// Every button becomes a grid cell; only the one the caller flags also gets the
		// back-button monitor.
		goNode.AddComponent<ZGDfiUiGridCellBtn>();
		if (shouldAddGridCellBtnBack) {
			goNode.AddComponent<ZGDfiUiGridBtnBackMonitorCell>();
		}
	}

	/// <summary>
	/// Base y for buttons is minus half the panel height plus a margin. The cast to int comes
	/// before the division, so halves truncate toward zero. SingleBtn: (int)(−340)/2 + 60 = −110.
	/// TwoBtn: −450/2 + 70 = −155. ThreeBtn: −675/2 = −337, plus 70 = −267.
	/// </summary>
	static int GetPopupViewPosYBtnNormal(PopupViewMode mode) {
		int posYBtnNormal = 0;
		switch (mode) {
			case PopupViewMode.ZeroBtn:
			case PopupViewMode.SingleBtn:
				posYBtnNormal = (int)(-GetPopupViewDimBack(mode).y) / 2 + 60;
				break;
			case PopupViewMode.TwoBtn:
				posYBtnNormal = (int)(-GetPopupViewDimBack(mode).y) / 2 + 70;
				break;
			case PopupViewMode.ThreeBtn:
				posYBtnNormal = (int)(-GetPopupViewDimBack(mode).y) / 2 + 70;
				break;
		}
		return posYBtnNormal;
	}
	
	/// <summary>
	/// Maps the mode to the panel size fields; ZeroBtn shares the single-button size.
	/// </summary>
	static Vector3 GetPopupViewDimBack(PopupViewMode mode) {
		Vector3 vector3 = Vector3.zero;
		switch (mode) {
			case PopupViewMode.ZeroBtn:
			case PopupViewMode.SingleBtn:
				vector3 = _backSizeSingleBtnMode;
				break;
			case PopupViewMode.TwoBtn:
				vector3 = _backSizeTwoBtnMode;
				break;
			case PopupViewMode.ThreeBtn:
				vector3 = _backSizeThreeBtnMode;
				break;
		}
		return vector3;
	}
	
	/// <summary>
	/// Counts the titles. Null or empty gives ZeroBtn; 1, 2 and 3 give the matching mode; four or
	/// more keep the initial ZeroBtn.
	/// </summary>
	static PopupViewMode GetPopupViewMode(ZGDfiLocalizedString[] btnTitles) {
		PopupViewMode mode = PopupViewMode.ZeroBtn;
		if (btnTitles == null || btnTitles.Length == 0) {
			mode = PopupViewMode.ZeroBtn;
		} else if (btnTitles.Length == 1) {
			mode = PopupViewMode.SingleBtn;
		} else if (btnTitles.Length == 2) { 
			mode = PopupViewMode.TwoBtn;
		} else if (btnTitles.Length == 3) {
			mode = PopupViewMode.ThreeBtn;
		}
		return mode;
	}
	
	/// <summary>
	/// Every mode yields x 0.5 and y equal to half the panel height minus 50: 120 for one button,
	/// 175 for two and 287.5 for three.
	/// </summary>
	static Vector3 GetAlertViewLocalPosTitle(PopupViewMode mode) {
		Vector3 vector3 = Vector3.zero;
		switch (mode) {
			case PopupViewMode.ZeroBtn:
			case PopupViewMode.SingleBtn:
				vector3 = new Vector3(0.5f, GetPopupViewDimBack(mode).y / 2 - 50, -1);
				break;
			case PopupViewMode.TwoBtn:
				vector3 = new Vector3(0.5f, GetPopupViewDimBack(mode).y / 2 - 50, -1);
				break;
			case PopupViewMode.ThreeBtn:
				vector3 = new Vector3(0.5f, GetPopupViewDimBack(mode).y / 2 - 50, -1);
				break;
		}
		return vector3;
	}
	
	/// <summary>
	/// The close button is inset from the panel's top-right corner. The inset is 35 for ZeroBtn and
	/// SingleBtn, giving (175, 135). It is 40 for TwoBtn, giving (250, 185), and for ThreeBtn,
	/// giving (170, 297.5). z is −1 in every case.
	/// </summary>
	static Vector3 GetAlertViewLocalPosBtnClose(PopupViewMode mode) {
		Vector3 vector3 = Vector3.zero;
		switch (mode) {
			case PopupViewMode.ZeroBtn:
			case PopupViewMode.SingleBtn:
				vector3 = new Vector3(GetPopupViewDimBack(mode).x / 2 - 35, GetPopupViewDimBack(mode).y / 2 - 35, -1);
				break;
			case PopupViewMode.TwoBtn:
				vector3 = new Vector3(GetPopupViewDimBack(mode).x / 2 - 40, GetPopupViewDimBack(mode).y / 2 - 40, -1);
				break;
			case PopupViewMode.ThreeBtn:
				vector3 = new Vector3(GetPopupViewDimBack(mode).x / 2 - 40, GetPopupViewDimBack(mode).y / 2 - 40, -1);
				break;
		}
		return vector3;
	}
	
	/// <summary>
	/// Builds the close button with a 160×120 trigger collider and a background created from the
	/// normal button sprite. ZGDfiPopupViewBtn receives the close sprite for all three states and
	/// no label.
	/// </summary>
	void AddAlertViewBtnClose(GameObject parent, string name, PopupViewMode mode, int btnIndex) {
		GameObject goNode = new GameObject(name);
		BoxCollider boxCollider = goNode.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(0, 0, 0);
		boxCollider.size = new Vector3(160, 120, 0);
		boxCollider.isTrigger = true;
		goNode.transform.parent = parent.transform;
		goNode.transform.localPosition = Vector3.zero;;
		goNode.transform.localScale = Vector3.one;
		
		GameObject goSptBtn = AddPopupViewSlicedSprite(goNode, "Background", _sptBtnNormal, 1, true);
		// _sizeBtnSmall is 26×24, well inside the 160×120 collider.
		goSptBtn.transform.localScale = _sizeBtnSmall;
		goNode.transform.localPosition = GetAlertViewLocalPosBtnClose(mode);
		
		ZGDfiPopupViewBtn btn = goNode.AddComponent<ZGDfiPopupViewBtn>();
		UISprite sptNormal = goSptBtn.GetComponent<UISprite>();
		
		btn.target = sptNormal;
		btn.target.atlas = _uiAtlas;
		btn.sptNormal = _sptBtnClose;
		btn.sptPressed = _sptBtnClose;
		btn.sptLocked = _sptBtnClose;		
		btn.audioClipNormal = GetPopupViewAudioClip(AudioSourceType.BtnClickNormal);
		btn.audioClipLocked = GetPopupViewAudioClip(AudioSourceType.BtnClickLocked);

		btn.volume = 1;
		btn.pitch = 1;
		btn.buttonType = ZGDfiPopupViewBtn.BtnType.Submit;
		// The tag is the caller's index as a string, so 3 becomes "3" and −1 becomes "-1".
		btn.buttonTag = btnIndex.ToString();
		btn.goDelegate = parent;
		
		goNode.AddComponent<ZGDfiUiGridCellBtn>();
		// The close button always gets the back-button monitor, which is why CreateAlertView
		// withholds it from the text buttons when a close button exists.
		goNode.AddComponent<ZGDfiUiGridBtnBackMonitorCell>();
	}
	
	/// <summary>
	/// Final placement shared by every Create method. The popup is parented first so that the scale
	/// and position below are relative to the container. The z search in GetPopupViewLocalPos then
	/// sees the container with this popup already in it.
	/// </summary>
	void DoPostInit(GameObject goPopupView, PopupViewType popupViewType, PopupViewAlignment alignment = PopupViewAlignment.Center, bool shouldChangeMask = true) {
		// ************
		goPopupView.transform.parent = ZGDfiPopupViewController.instance.popupViewContainer.transform;
		// Changing the parent keeps the world transform, so the local scale is reset to one
		// afterwards.
		goPopupView.transform.localScale = Vector3.one;
		goPopupView.transform.localPosition = GetPopupViewLocalPos(popupViewType, alignment);
		
		if (shouldChangeMask) {
			// Applies the controller's popupViewLayer to the popup and all its children; this is
			// skipped when shouldChangeMask is false.
			ZGDfiMenuTools.SetChildLayerMaskRecursively(goPopupView, ZGDfiPopupViewController.instance.popupViewLayer);
		}
	}
}
