/*
 * Menu panel for double-XP boosts. On start it fills each offer cell from storage. A "boosting_xp"
 * profile process, running now or begun later, makes the panel lock the offer buttons, swap the
 * button container for the remaining-time container, and show a countdown from the process's time
 * updates. When the process ends, the buttons come back. A click starts a premium purchase tagged
 * with the current screen. A guest whose purchase succeeds then sees an informational alert.
 */
using System.Collections;
using UnityEngine;
using JalriNor.Skeleton;

internal class ZGDfiMenuXpBoostListener : MonoBehaviour, ZGDfiIButtonDelegate<ZGDfiMenuXpBoostBtn.BtnType> {
	public GameObject containerButtons;
	public GameObject containerRemaining;
	public ZGDfiLabel lblBoostTime;
	public ZGDfiMenuXpBoostCell[] doubleXpCells;
	private TalmeTro.ZProfileProcess _profileProcess;
	private ZGDfiMenuDataStorageDoubleXp _dataStorageDoubleXp;
	private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;

	/// <summary>
	/// Runs once the "!context" storage and factory exist. Each cell's data lookup is keyed by that
	/// cell's doubleXpType.
	/// </summary>
	private void Start() {
		_dataStorageDoubleXp = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageDoubleXp>();
		_jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();

		foreach (ZGDfiMenuXpBoostCell doubleXpCell in doubleXpCells) {
			ZGDfiMenuDataStorageDoubleXp.DataDoubleXp dataDoubleXp = _dataStorageDoubleXp[doubleXpCell.doubleXpType];
			doubleXpCell.SetData(dataDoubleXp);
		}

		// Listens for new profile processes so that a boost started while this panel is open still
		// switches it to the timer.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin += this.OnProcessBegin;

		// When a boost is already running, the panel switches straight to the timer view;
		// otherwise the purchase buttons are shown.
		var isBoostingXp = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isBoostingXp;
		if (isBoostingXp) {
			bool isSubscribed = TrySubscribeOnProfileProcess();
			if (isSubscribed) {
				ChangeBoostTimerState(true);
			}
		} else {
			ChangeBoostTimerState(false);
		}
	}

	/// <summary>
	/// The dispatcher may already be gone during teardown, so the unsubscribe is guarded by
	/// hasInstance. Process handlers are removed only if a process was taken.
	/// </summary>
	private void OnDestroy() {
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin -= this.OnProcessBegin;
		}
		if (_profileProcess != null) {
			_profileProcess.eventTimeRestUpdate -= UpdateBoostTimer;
			_profileProcess.eventEnd -= OnXpBoostEnd;
		}
	}

	private void Update() {
	}

	/// <summary>
	/// Only the "boosting_xp" process is handled. A second begin after subscribing leaves the view
	/// as it is, because TrySubscribeOnProfileProcess returns false.
	/// </summary>
	private void OnProcessBegin(TalmeTro.ZProfileProcess process) {
		if (process.processId == "boosting_xp") {
			bool isSubscribed = TrySubscribeOnProfileProcess();
			if (isSubscribed) {
				ChangeBoostTimerState(true);
			}
		}
	}

	private void OnXpBoostEnd(TalmeTro.ZProfileProcess p) {
		ChangeBoostTimerState(false);
	}

	private void OnXpBoostStart(TalmeTro.ZProfileProcess p) {
		ChangeBoostTimerState(true);
	}

	/// <summary>
	/// true locks every offer button and shows the remaining-time container. false unlocks the
	/// buttons and shows the purchase buttons.
	/// </summary>
	private void ChangeBoostTimerState(bool shouldEnable) {
		ChangeDoubleXpBtnsStates(shouldEnable);

		if (shouldEnable) {
			containerButtons.SetActive(false);
			containerRemaining.SetActive(true);
		} else {
			containerButtons.SetActive(true);
			containerRemaining.SetActive(false);
		}
	}

	private void ChangeDoubleXpBtnsStates(bool shouldEnable) {
		foreach (ZGDfiMenuXpBoostCell doubleXpCell in doubleXpCells) {
			ZGDfiButton button = doubleXpCell.GetComponent<ZGDfiButton>();
			button.isLocked = shouldEnable;
		}
	}

	/// <summary>
	/// Example: 1 day 2:03:04 left uses the dhms key with 1, 2, 3, 4. With 5:00:10 left, Days is 0,
	/// so the hms key gets 5, 0, 10.
	/// </summary>
	private void UpdateBoostTimer(TalmeTro.ZProfileProcess p, System.TimeSpan ts) {
		ZGDfiLocalizedString boostTimeString = ts.Days > 0 ? TalmeTro.ZLocUtility.StringFormat("menu_boosting_xp_time_left_dhms", ts.Days, ts.Hours, ts.Minutes, ts.Seconds) : TalmeTro.ZLocUtility.StringFormat("menu_boosting_xp_time_left_hms", ts.Hours, ts.Minutes, ts.Seconds);
		lblBoostTime.SetLocalizedText(boostTimeString);
	}

	/// <summary>
	/// Subscribes only when no process is held yet, and returns whether it did. A second call
	/// leaves the existing handlers in place.
	/// </summary>
	private bool TrySubscribeOnProfileProcess() {
		if (_profileProcess == null) {
			_profileProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.TryGetProcess("boosting_xp");
			_profileProcess.eventTimeRestUpdate += UpdateBoostTimer;
			_profileProcess.eventEnd += OnXpBoostEnd;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The button maps to a double-XP type, and the current screen type becomes the purchase
	/// source. The coroutine yields each frame until the job is fetched. The alert is shown only
	/// for a successful purchase by a guest.
	/// </summary>
	private IEnumerator CoBoostingXpPurchase(ZGDfiMenuXpBoostBtn.BtnType buttonType) {
		var doubleXpType = ZGDfiMenuXpBoostBtnExtensions.ToDoubleXpType(buttonType);
		var curScreenType = ZScriptController<ZGDfiMenuController>.Find().screenShown.screenType;
		var jobPurchaseDoubleXp = _jobPurchaseFactory.CreateJobPurchaseDoubleXpPremium(doubleXpType,
		                                                                               TalmeTro.ZFlurryKeys.FormatSourceDoubleXp(curScreenType), true);
		jobPurchaseDoubleXp.Begin();

		while (!jobPurchaseDoubleXp.isFetched) yield return null;
		if (jobPurchaseDoubleXp.isSuccessful && ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest) {
			var jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_double_xp"),
			                                         TalmeTro.ZLocUtility.String("alert_view_message_double_xp"), -1, true,
			                                         new[] { TalmeTro.ZLocUtility.String("menu_btn_ok") });
			jobShowAlert.Begin();
			while (!jobShowAlert.isFetched) yield return null;
		}
	}

	/// <summary>
	/// Each click starts its own purchase coroutine. Rapid clicks can start several at once.
	/// </summary>
	public void OnClick(ZGDfiMenuXpBoostBtn.BtnType buttonType, object buttonTag) {
		StartCoroutine(CoBoostingXpPurchase(buttonType));
	}

	/// <summary>
	/// Presses are ignored.
	/// </summary>
	public void OnPress(ZGDfiMenuXpBoostBtn.BtnType buttonType, bool isPressed) {
	}
}
