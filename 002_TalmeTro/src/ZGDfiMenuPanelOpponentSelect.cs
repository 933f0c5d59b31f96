/*
 * Radio group panel for choosing an opponent type. Picking Friend is refused for guest players;
 * they get an alert whose second button starts a registration job. Accepted changes are passed to
 * a delegate script from goOpponentSelectDelegate, but only when the type actually differs from
 * the last one stored.
 */
using UnityEngine;

using System.Collections;

using ZGGawAndOtherNamespace.MobileNamespace;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelOpponentSelect : MonoBehaviour, ZGDfiIRadioGroupDelegate {
	public GameObject goOpponentSelectDelegate;
	/// <summary>
	/// These indices match the order of the alert's buttons: 0 is cancel, 1 is create.
	/// </summary>
	private const int _buttonIndexRegisterCancel = 0;
	private const int _buttonIndexRegisterOk = 1;
	private ZGDfiRadioGroup _radioGroup;
	private ZGDfiIMenuPanelOpponentSelectDelegate _opponentSelectDelegate;
	private ZGDfiMenuOpponentType _opponentType;

	public void Awake() {
		_opponentSelectDelegate = UGameObjectExt.TryGetScriptOfType<ZGDfiIMenuPanelOpponentSelectDelegate>(goOpponentSelectDelegate);
		_radioGroup = GetComponent<ZGDfiRadioGroup>();
	}

	/// <summary>
	/// Stores the type before selecting. If the group then reports the change,
	/// OnDidRadioGroupChangeSelection sees no difference and does not call the delegate for this
	/// programmatic choice. With no matching trigger, -1 is passed on.
	/// </summary>
	public void SelectOpponent(ZGDfiMenuOpponentType opponentType) {
		_opponentType = opponentType;
		int indexToBeSelected = -1;
		for (int i = 0; i < _radioGroup.triggers.Length; ++i) {
			ZGDfiTriggerView triggerView = _radioGroup.triggers[i];
			ZGDfiMenuPanelOpponentSelectTriggerView opponentSelectTriggerView = triggerView as ZGDfiMenuPanelOpponentSelectTriggerView;
			if (opponentSelectTriggerView.triggerType == opponentType) {
				indexToBeSelected = i;
				break;
			}
		}
		_radioGroup.SelectTriggerViewAtIndex(indexToBeSelected);
	}

	/// <summary>
	/// Every type except Friend is accepted. Friend is accepted only for non-guests. A guest gets
	/// the alert instead, and the previous selection stays.
	/// </summary>
	public void OnTrySelectTriggerView(ZGDfiRadioGroup radioGroup, int index, out bool shouldBeSelected) {
		ZGDfiMenuPanelOpponentSelectTriggerView triggerView = radioGroup.triggers[index] as ZGDfiMenuPanelOpponentSelectTriggerView;
		if (triggerView.triggerType == ZGDfiMenuOpponentType.Friend) {
			if (!ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest) {
				shouldBeSelected = true;
			} else {
				ZGDfiAlertView.CreateAndShow(TalmeTro.ZLocUtility.String("alert_view_title_sorry"), TalmeTro.ZLocUtility.String("alert_view_message_only_for_registered"), DoClickedBtnAtIndex, -1, true, new[] { TalmeTro.ZLocUtility.String("menu_btn_cancel"), TalmeTro.ZLocUtility.String("menu_btn_create") });
				shouldBeSelected = false;
			}
		}
		else {
			shouldBeSelected = true;
		}
	}

	/// <summary>
	/// Skips the delegate when the type has not changed, so re-selecting the current option raises
	/// no event.
	/// </summary>
	public void OnDidRadioGroupChangeSelection(ZGDfiRadioGroup radioGroup) {
		ZGDfiMenuPanelOpponentSelectTriggerView selectedTriggerView = radioGroup.selectedTriggerView as ZGDfiMenuPanelOpponentSelectTriggerView;
		if (_opponentType != selectedTriggerView.triggerType) {
			_opponentType = selectedTriggerView.triggerType;
			_opponentSelectDelegate.HandleOpponentSelect(_opponentType);
		}
	}
	/// <summary>
	/// Called from the guest alert. Only the create button, index 1, acts.
	/// </summary>
	private void DoClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex) {
		switch (buttonIndex) {
			case _buttonIndexRegisterCancel:
				break;
			case _buttonIndexRegisterOk:
				StartCoroutine(CoRegister());
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Starts a registration job and yields each frame until it reports fetched.
	/// </summary>
	private IEnumerator CoRegister() {
		var jobRegister = new ZGDfiMenuJobRegister();
		jobRegister.Begin();
		while (!jobRegister.isFetched) yield return null;
	}
}
