/*
 * Runs the root menu screen: it slides groups of menu items between the online and local layouts,
 * refreshes badges and profile-process labels while shown, and routes button clicks to match
 * setup, navigation or alerts. DoStart builds the medium-to-transition table and the
 * item-type-to-move-action table, which HandleMenuMediumTypeSelect and the PerformMenuChange
 * coroutine later read, so it must run first. DoShow and DoHide pair the badge Push and Pop calls
 * and turn label observation on and off. Dispatcher events re-run the same label update.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Model;
using JalriNor.Skeleton;

internal class ZGDfiMenuScreenRootController : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelMenuMediumTypeSelectDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenRootBtn.BtnType>
{
	/// <summary>
	/// Online transitions send Local items out with StatePassive and bring Online items in with
	/// StateActive. Local transitions do the reverse.
	/// </summary>
	public enum MenuItemState
	{
		StateActive = 0,
		StatePassive = 1
	}

	/// <summary>
	/// One step of a menu change. PerformMenuChange waits delay seconds, then calls StartMove with
	/// moveDir and actionName if the item type is one it moves.
	/// </summary>
	public struct Transition
	{
		public MenuItemState moveDir;

		public ZGDfiMenuMoveItemType moveItemType;

		public string actionName;

		public float delay;

		/// <summary>
		/// actionName defaults to empty; only the Logo steps set one.
		/// </summary>
		public Transition(MenuItemState moveDir, ZGDfiMenuMoveItemType moveItemType, float delay, string actionName = "")
		{
			this.moveDir = moveDir;
			this.moveItemType = moveItemType;
			this.delay = delay;
			this.actionName = actionName;
		}
	}

	/// <summary>
	/// PerformMenuChange runs the steps one after another, so the delays add up: seven steps with
	/// six 0.1 s delays take about 0.6 s.
	/// </summary>
	public struct MenuChangeInfo
	{
		public List<Transition> moveTransitions;
	}

	private const string _actionMoveLogoOnlineName = "action_move_online";

	private const string _actionMoveLogoLocalName = "action_move_local";

	/// <summary>
	/// The register prompt lists cancel first and create second, which matches cases 0 and 1 in
	/// DoClickedBtnAtIndex.
	/// </summary>
	private const int _buttonIndexRegisterCancel = 0;

	private const int _buttonIndexRegisterOk = 1;

	public UnityEngine.GameObject containerLocalFfa;

	public ZGDfiUiGridCellBtn btnLocalFfa;

	public ZGDfiUiGridCellBtn btnDevFfa;

	public UnityEngine.GameObject goPanelSettingsTypeSelect;

	public UnityEngine.AudioSource soundBtnMove;

	public ZGDfiMenuBadgeFriendRequests badgeFriendRequests;

	public ZGDfiMenuBadgeAchComplete badgeAchComplete;

	public ZGDfiMenuBadgeDailyMissionComplete badgeDailyMissionComplete;

	public ZGDfiMenuBadgeLeagueComplete badgeLeagueComplete;

	public ZGDfiLabelProfileProcess lblLeagueProfileProcess;

	public ZGDfiLabelProfileProcess lblDailyMissionProfileProcess;

	public ZGDfiMenuDayFirstWinControl menuFirstDayControl;

	/// <summary>
	/// DoStart hides this container.
	/// </summary>
	public UnityEngine.Transform trContainerFfaOnlineDev;

	private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;

	private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;

	/// <summary>
	/// Filled once in DoStart from the child move items. It is keyed by item type, so each type may
	/// belong to at most one child.
	/// </summary>
	private readonly IDictionary<ZGDfiMenuMoveItemType, ZGDfiMenuMoveAction> _menuItemMoveAction = new Dictionary<ZGDfiMenuMoveItemType, ZGDfiMenuMoveAction>();

	/// <summary>
	/// Holds sequences only for Online and Local; other medium types have no entry.
	/// </summary>
	private readonly IDictionary<ZGDfiMenuMediumType, MenuChangeInfo> _transitions = new Dictionary<ZGDfiMenuMediumType, MenuChangeInfo>();

	/// <summary>
	/// Called once from DoStart. A second call would throw, because Dictionary.Add rejects a key
	/// that already exists.
	/// </summary>
	private void InitMenuChangeInfo()
	{
		MenuChangeInfo value = default(MenuChangeInfo);
		value.moveTransitions = new List<Transition>
		{
			new Transition(MenuItemState.StatePassive, ZGDfiMenuMoveItemType.Local0, 0.1f),
			new Transition(MenuItemState.StatePassive, ZGDfiMenuMoveItemType.Local1, 0.1f),
			new Transition(MenuItemState.StatePassive, ZGDfiMenuMoveItemType.Local2, 0.1f),
			new Transition(MenuItemState.StatePassive, ZGDfiMenuMoveItemType.Logo, 0f, "action_move_online"),
			new Transition(MenuItemState.StateActive, ZGDfiMenuMoveItemType.Online0, 0.1f),
			new Transition(MenuItemState.StateActive, ZGDfiMenuMoveItemType.Online1, 0.1f),
			new Transition(MenuItemState.StateActive, ZGDfiMenuMoveItemType.Online2, 0.1f)
		};
		_transitions.Add(ZGDfiMenuMediumType.Online, value);
		value = default(MenuChangeInfo);
		// Mirrors the Online sequence: the online items go passive first, then the local items
		// become active.
		value.moveTransitions = new List<Transition>
		{
			new Transition(MenuItemState.StatePassive, ZGDfiMenuMoveItemType.Online0, 0.1f),
			new Transition(MenuItemState.StatePassive, ZGDfiMenuMoveItemType.Online1, 0.1f),
			new Transition(MenuItemState.StatePassive, ZGDfiMenuMoveItemType.Online2, 0.1f),
			new Transition(MenuItemState.StatePassive, ZGDfiMenuMoveItemType.Logo, 0f, "action_move_local"),
			new Transition(MenuItemState.StateActive, ZGDfiMenuMoveItemType.Local0, 0.1f),
			new Transition(MenuItemState.StateActive, ZGDfiMenuMoveItemType.Local1, 0.1f),
			new Transition(MenuItemState.StateActive, ZGDfiMenuMoveItemType.Local2, 0.1f)
		};
		_transitions.Add(ZGDfiMenuMediumType.Local, value);
	}

	private void InitMoveActionsCollection()
	{
		// By default GetComponentsInChildren searches this object and its active descendants.
		ZGDfiMenuMoveItem[] componentsInChildren = base.transform.GetComponentsInChildren<ZGDfiMenuMoveItem>();
		ZGDfiMenuMoveItem[] array = componentsInChildren;
		foreach (ZGDfiMenuMoveItem moveItem in array)
		{
			// Items whose type is the enum's zero value are left out. Two items with the same
			// non-zero type would make Add throw.
			if (moveItem.moveItemType != 0)
			{
				// The move action is expected on the same GameObject as its item.
				ZGDfiMenuMoveAction value = moveItem.GetComponent<ZGDfiMenuMoveAction>();
				_menuItemMoveAction.Add(moveItem.moveItemType, value);
			}
		}
	}

	public override ZGDfiMenuScreenType screenType
	{
		get
		{
			return ZGDfiMenuScreenType.Root;
		}
	}

	protected override void DoStart()
	{
		// Both purchase helpers are taken from the scene object named "!context".
		_jobPurchaseFactory = UnityEngine.GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
		InitMenuChangeInfo();
		InitMoveActionsCollection();
		// Puts every registered item into its starting state before any transition can run.
		foreach (ZGDfiMenuMoveAction value in _menuItemMoveAction.Values)
		{
			value.SetupInitialState();
		}
		// The flag is constant, so the dev FFA container is always hidden here, and its gamepad
		// cell is released if it was inited.
		bool flag = false;
		trContainerFfaOnlineDev.gameObject.SetActive(flag);
		if (!flag && btnDevFfa.isInited)
		{
			btnDevFfa.DeinitGamepadCell();
		}
		_dataStoragePurchase = UnityEngine.GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
		// DoOnDestroy removes these three subscriptions, so the two lists must stay matched.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin += OnProfileProcessBegin;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLeagueActivatedProcessEnd += OnLeagueActivatedProcessEnd;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionActivatedProcessEnd += OnDailyMissionActivatedProcessEnd;
	}

	protected override void DoOnDestroy()
	{
		// The dispatcher may already be gone during teardown, so hasInstance guards the access.
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
		{
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin -= OnProfileProcessBegin;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLeagueActivatedProcessEnd -= OnLeagueActivatedProcessEnd;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionActivatedProcessEnd -= OnDailyMissionActivatedProcessEnd;
		}
	}

	protected override void DoShow(object context)
	{
		// Starts a fetch of the friend-request count. The friend badge updates from its own event
		// subscription rather than from a Push here.
		ZScriptEgoist<ZGDfiFriendRequestManager>.sharedInstance.ForceStartGetRequestCount();
		// The screen is locked when IsOuya() is true, the full game is not unlocked and the free
		// time has expired. The lock stays until CoShowAlertViewBuyFullGame sees a successful
		// purchase.
		if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya() && !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFullGameUnlocked && ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFreeGameTimeExpired)
		{
			menuController.PushScreenLock(this, true);
			StartCoroutine(CoShowAlertViewBuyFullGame());
		}
		// When IsOuya() is true, the local FFA container is shown. Otherwise its gamepad cell is
		// deinited, if it was inited, and the container is hidden.
		if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya())
		{
			containerLocalFfa.SetActive(true);
		}
		else
		{
			if (btnLocalFfa.isInited)
			{
				btnLocalFfa.DeinitGamepadCell();
			}
			containerLocalFfa.SetActive(false);
		}
		// Each badge pushed here is popped in DoHide.
		badgeAchComplete.Push();
		badgeDailyMissionComplete.Push();
		badgeLeagueComplete.Push();
		UpdateDailyMissionAndLeagueProcessControls(true);
		// No wins today shows the first-win text: winCountDuringDay 0 gives true, and 1 or more
		// gives false.
		menuFirstDayControl.UpdateState(ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.winCountDuringDay == 0);
	}

	protected override void DoHide()
	{
		// Mirrors DoShow: it pops the same badges and passes false to stop observing the process
		// labels.
		badgeAchComplete.Pop();
		badgeDailyMissionComplete.Pop();
		badgeLeagueComplete.Pop();
		UpdateDailyMissionAndLeagueProcessControls(false);
	}

	private IEnumerator PerformMenuChange(MenuChangeInfo info)
	{
		// Stopping the sound first makes each switch replay it from the start.
		if (soundBtnMove.isPlaying)
		{
			soundBtnMove.Stop();
		}
		soundBtnMove.Play();
		// Example, switching to Online when IsOuya() is false. Wait 0.1 s and Local0 goes passive.
		// Wait 0.1 s and Local1 goes passive. Local2 and Logo only add their delays. Wait 0.1 s
		// and Online0 goes active. Online1 and Online2 only add their delays.
		foreach (Transition tIt in info.moveTransitions)
		{
			yield return new UnityEngine.WaitForSeconds(tIt.delay);
			bool shouldMove = false;
			// Only Online0, Local0 and Local1 move, plus Local2 when IsOuya() is true. Every other
			// step only spends its delay.
			shouldMove = ((!ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya()) ? (tIt.moveItemType == ZGDfiMenuMoveItemType.Online0 || tIt.moveItemType == ZGDfiMenuMoveItemType.Local0 || tIt.moveItemType == ZGDfiMenuMoveItemType.Local1) : (tIt.moveItemType == ZGDfiMenuMoveItemType.Online0 || tIt.moveItemType == ZGDfiMenuMoveItemType.Local0 || tIt.moveItemType == ZGDfiMenuMoveItemType.Local1 || tIt.moveItemType == ZGDfiMenuMoveItemType.Local2));
			if (shouldMove)
			{
				// Each type that moves must have a child registered by InitMoveActionsCollection,
				// or the indexer throws.
				ZGDfiMenuMoveAction curMoveAction = _menuItemMoveAction[tIt.moveItemType];
				// An item that is already moving is left alone, not restarted.
				if (!curMoveAction.isMoving)
				{
					curMoveAction.StartMove(tIt.moveDir, tIt.actionName);
				}
			}
		}
	}

	/// <summary>
	/// Registered users go straight to the target screen. Guests get a cancel/create alert, and
	/// their choice comes back to DoClickedBtnAtIndex.
	/// </summary>
	private void PerformClickOnBtnLoginRequired(ZGDfiMenuScreenType target)
	{
		if (!ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest)
		{
			menuController.NavigateStrong(ZDirWay.Forward, target);
		}
		else
		{
			ZGDfiAlertView.CreateAndShow(TalmeTro.ZLocUtility.String("alert_view_title_sorry"), TalmeTro.ZLocUtility.String("alert_view_message_only_for_registered"), DoClickedBtnAtIndex, -1, true, TalmeTro.ZLocUtility.String("menu_btn_cancel"), TalmeTro.ZLocUtility.String("menu_btn_create"));
		}
	}

	private void ShowWarningNotImplemented()
	{
		ZGDfiAlertView.CreateAndShow(TalmeTro.ZLocUtility.String("alert_view_title_sorry"), TalmeTro.ZLocUtility.String("alert_view_message_under_development"), null, -1, true, TalmeTro.ZLocUtility.String("menu_btn_ok"));
	}

	/// <summary>
	/// Index 1 (create) starts registration. Index 0 (cancel) and any other index do nothing.
	/// </summary>
	private void DoClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex)
	{
		switch (buttonIndex)
		{
		case 0:
		default:
			break;
		case 1:
			StartCoroutine(CoRegister());
			break;
		}
	}

	/// <summary>
	/// Begins the register job and polls once per frame until it reports fetched. The job's result
	/// is not read here.
	/// </summary>
	private IEnumerator CoRegister()
	{
		ZGDfiMenuJobRegister jobRegister = new ZGDfiMenuJobRegister();
		jobRegister.Begin();
		while (!jobRegister.isFetched)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Shows the buy prompt with the local price and waits for the answer. If the prompt is
	/// accepted, it runs the purchase job.
	/// </summary>
	private IEnumerator CoShowAlertViewBuyFullGame()
	{
		bool isOuyaFullGamePurchased = false;
		string priceUsd = ZGDfiMenuUtility.GetPriceLocalCurrency(_dataStoragePurchase, TalmeTro.ZDataKey.purchaseFullGame);
		ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_ouya_full_game"), TalmeTro.ZLocUtility.String("alert_view_message_buy_full_game"), -1, true, TalmeTro.ZLocUtility.DevString(priceUsd));
		jobShowAlert.Begin();
		while (!jobShowAlert.isFetched)
		{
			yield return null;
		}
		// On a successful purchase it raises eventOuyaFullGamePurchased and releases the screen
		// lock that DoShow pushed.
		if (jobShowAlert.isSuccessful)
		{
			ZIJob jobPurchaseBuyFullGame = _jobPurchaseFactory.CreateJobPurchaseCurrencyFullGame("Root");
			jobPurchaseBuyFullGame.Begin();
			while (!jobPurchaseBuyFullGame.isFetched)
			{
				yield return null;
			}
			if (jobPurchaseBuyFullGame.isSuccessful)
			{
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventOuyaFullGamePurchased();
				menuController.PopScreenLock(this);
				isOuyaFullGamePurchased = true;
			}
		}
		// A declined prompt or a failed purchase restarts this coroutine. The prompt keeps coming
		// back until a purchase succeeds, and the screen lock stays on.
		if (!isOuyaFullGamePurchased)
		{
			StartCoroutine(CoShowAlertViewBuyFullGame());
		}
	}

	private void OnProfileProcessBegin(TalmeTro.ZProfileProcess profileProcess)
	{
		// Only the start of the league-activation process triggers a refresh; other process ids
		// are ignored.
		if (profileProcess.processId == "processs_league_activated")
		{
			UpdateDailyMissionAndLeagueProcessControls(true);
		}
	}

	private void OnDailyMissionActivatedProcessEnd()
	{
		UpdateDailyMissionAndLeagueProcessControls(true);
	}

	private void OnLeagueActivatedProcessEnd()
	{
		// Refreshes only while the screen is shown, so a hidden screen is not switched back to
		// observing.
		if (isShown)
		{
			UpdateDailyMissionAndLeagueProcessControls(true);
		}
	}

	/// <summary>
	/// DoShow passes true and DoHide passes false. Both labels get the same flag, each with its own
	/// process id.
	/// </summary>
	private void UpdateDailyMissionAndLeagueProcessControls(bool shouldObserve)
	{
		ZGDfiMenuUtility.UpdateProcessControl(lblDailyMissionProfileProcess, "processs_daily_mission_activated", shouldObserve);
		ZGDfiMenuUtility.UpdateProcessControl(lblLeagueProfileProcess, "processs_league_activated", shouldObserve);
	}

	/// <summary>
	/// Match buttons create the matching ZGDfiMatchMaster and begin it. TeamLocal, TrainingOnline
	/// and TeamBrawlOnline show an under-development alert, and Leader and Friends require login.
	/// None, and the types with no case (Online, Local, BackLocal, BackOnline), do nothing.
	/// </summary>
	public void OnClick(ZGDfiMenuScreenRootBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
		case ZGDfiMenuScreenRootBtn.BtnType.FfaLocal:
		{
			ZGDfiMatchMaster matchMaster = ZGDfiMatchMaster.Create(ZGDfiMatchMaster.MatchType.FfaLocal);
			matchMaster.Begin();
			break;
		}
		case ZGDfiMenuScreenRootBtn.BtnType.TeamLocal:
			ShowWarningNotImplemented();
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.TrainingOnline:
			ShowWarningNotImplemented();
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.TrainingLocal:
		{
			ZGDfiMatchMaster matchMaster = ZGDfiMatchMaster.Create(ZGDfiMatchMaster.MatchType.TrainingLocal);
			matchMaster.Begin();
			break;
		}
		case ZGDfiMenuScreenRootBtn.BtnType.FfaOnline:
		{
			ZGDfiMatchMaster matchMaster = ZGDfiMatchMaster.Create(ZGDfiMatchMaster.MatchType.FfaOnline);
			matchMaster.Begin();
			break;
		}
		case ZGDfiMenuScreenRootBtn.BtnType.FfaOnlineQuick:
		{
			ZGDfiMatchMaster matchMaster = ZGDfiMatchMaster.Create(ZGDfiMatchMaster.MatchType.FfaOnlineQuick);
			matchMaster.Begin();
			break;
		}
		case ZGDfiMenuScreenRootBtn.BtnType.DuelOnline:
		{
			ZGDfiMatchMaster matchMaster = ZGDfiMatchMaster.Create(ZGDfiMatchMaster.MatchType.DuelOnline);
			matchMaster.Begin();
			break;
		}
		case ZGDfiMenuScreenRootBtn.BtnType.TeamBrawlOnline:
			ShowWarningNotImplemented();
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.ChallengeLocal:
		{
			ZGDfiMatchMaster matchMaster = ZGDfiMatchMaster.Create(ZGDfiMatchMaster.MatchType.ChallengeLocal);
			matchMaster.Begin();
			break;
		}
		case ZGDfiMenuScreenRootBtn.BtnType.Credits:
			menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Credits);
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.Options:
			menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Options);
			break;
		// The Store button opens the Bank screen.
		case ZGDfiMenuScreenRootBtn.BtnType.Store:
			menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Bank);
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.Leader:
			PerformClickOnBtnLoginRequired(ZGDfiMenuScreenType.Leader);
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.MoveCommand:
			menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.MoveCommand);
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.Friends:
			PerformClickOnBtnLoginRequired(ZGDfiMenuScreenType.Friends);
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.Ach:
			menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Ach);
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.DailyMission:
			menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.DailyMission);
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.League:
			menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.League);
			break;
		case ZGDfiMenuScreenRootBtn.BtnType.Character:
		{
			ZGDfiCharacterManageMaster characterManageMaster = ZGDfiCharacterManageMaster.Create(ZGDfiCharacterManageMaster.CharacterManageType.CharacterManage);
			characterManageMaster.Begin();
			break;
		}
		case ZGDfiMenuScreenRootBtn.BtnType.None:
			break;
		}
	}

	/// <summary>
	/// Press state is ignored; only OnClick acts.
	/// </summary>
	public void OnPress(ZGDfiMenuScreenRootBtn.BtnType buttonType, bool isPressed)
	{
	}

	/// <summary>
	/// Only Online and Local are handled; other medium types are ignored.
	/// </summary>
	public void HandleMenuMediumTypeSelect(ZGDfiMenuMediumType mediumType)
	{
		if (mediumType == ZGDfiMenuMediumType.Online || mediumType == ZGDfiMenuMediumType.Local)
		{
			// StopCoroutine with a name only stops coroutines that were started with the same
			// string, which is why PerformMenuChange is started by name below.
			StopCoroutine("PerformMenuChange");
			// Moving items are halted so the new sequence starts from settled items.
			foreach (KeyValuePair<ZGDfiMenuMoveItemType, ZGDfiMenuMoveAction> item in _menuItemMoveAction)
			{
				if (item.Value.isMoving)
				{
					item.Value.StopMove();
				}
			}
			// Both keys exist once DoStart has run. Before that the table is empty and nothing
			// starts.
			if (_transitions.ContainsKey(mediumType))
			{
				MenuChangeInfo info = _transitions[mediumType];
				StartCoroutine("PerformMenuChange", info);
			}
		}
	}
}
