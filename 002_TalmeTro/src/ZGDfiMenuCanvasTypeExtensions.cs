/*
 * Menu-side support code for a Unity game UI. It maps screen types to screen name strings and
 * provides static helpers for hierarchy changes, resource lookup, cameras, text formatting and
 * random character choice, along with MonoBehaviours for menu panels, a developer multiplayer room
 * picker and end-game stages. Panels find the menu controller by object name in Start, then switch
 * between active and passive positions, locking their grid cell while hidden. The room picker
 * copies the shared Photon manager's room list into a table view and reports the single selected
 * room to a delegate, a role the dev multiplayer screen implements. End-game modules and stages
 * share one pattern: the public Begin, End and Cancel methods set a flag and then call a virtual
 * hook.
 */
using System.Collections.Generic;
using JalriNor.Collections;
using JalriNor.Unity3d;

internal static class ZGDfiMenuCanvasTypeExtensions
{
    /// <summary>
    /// Maps each screen type to its screen name string; every value in the initializer is distinct,
    /// and Unknown maps to the empty string.
    /// </summary>
    private static readonly ZBiDictionary<ZGDfiMenuScreenType, string> _dictionary = new ZBiDictionary<ZGDfiMenuScreenType, string>
        {
            {ZGDfiMenuScreenType.Unknown, string.Empty},
            {ZGDfiMenuScreenType.Root, "screen_root"},
            {ZGDfiMenuScreenType.SetupFfaLocal, "screen_setup_ffa_local"},
            {ZGDfiMenuScreenType.ArenaSelect, "screen_arena_select"},
            {ZGDfiMenuScreenType.SetupTeamLocal, "screen_team_local"},
            {ZGDfiMenuScreenType.DevMultiplayer, "dev_screen_multiplayer"},
            {ZGDfiMenuScreenType.BoostSelect, "screen_boost_select"},
            {ZGDfiMenuScreenType.SetupFfaOnline, "screen_setup_ffa_online"},
            {ZGDfiMenuScreenType.SetupDuelOnline, "screen_duel_online"},
            {ZGDfiMenuScreenType.Login, "screen_login"},
            {ZGDfiMenuScreenType.SplashJalmeTo, "screen_splash_jalmeto"},
            {ZGDfiMenuScreenType.MatchResults, "screen_match_results"},
            {ZGDfiMenuScreenType.MatchRewards, "screen_match_rewards"},
            {ZGDfiMenuScreenType.Bank, "screen_bank"},
            {ZGDfiMenuScreenType.Options, "screen_options"},
            {ZGDfiMenuScreenType.Credits, "screen_credits"},
            {ZGDfiMenuScreenType.MoveCommand, "screen_move_command"},
            {ZGDfiMenuScreenType.CharacterUnlock, "screen_character_unlock"},
            {ZGDfiMenuScreenType.Upgrade, "screen_upgrade"},
            {ZGDfiMenuScreenType.Friends, "screen_friends"},
            {ZGDfiMenuScreenType.Leader, "screen_leader"},
            {ZGDfiMenuScreenType.SetupTrainingLocal, "screen_training"},
            {ZGDfiMenuScreenType.SetupChallengeLocal, "screen_challenge_local"},
            {ZGDfiMenuScreenType.FfaLocalResult, "screen_match_results_ffa_local"},
            {ZGDfiMenuScreenType.ChallengeLocalReward, "screen_match_rewards_challenge"},
            {ZGDfiMenuScreenType.Ach, "screen_ach"}, 
            {ZGDfiMenuScreenType.DailyMission, "screen_daily_mission"}, 
            {ZGDfiMenuScreenType.League, "screen_league"}, 
            {ZGDfiMenuScreenType.CharacterManage, "screen_character_manage"}
        };

    /// <summary>
    /// Converts a screen type to its screen name by looking it up in the map; for example Bank
    /// gives "screen_bank".
    /// </summary>
    public static string ToScreenName(this ZGDfiMenuScreenType canvasType)
    {
        return _dictionary[canvasType];
    }
}internal class ZGDfiMenuTools
{
    /// <summary>
    /// One shared generator for every random pick, so repeated calls in the same instant do not
    /// reuse a time-based seed.
    /// </summary>
    private static readonly System.Random _random = new System.Random();

    internal static void SetChildActiveRecursively(UnityEngine.GameObject gameObject, string childName, bool isActive)
    {
        // Transform.Find searches only direct children unless childName is a slash-separated path,
        // so deeper descendants must be named by their full relative path.
        var childTransform = gameObject.transform.Find(childName);
        JalriNor.ZDebug.Warning(childTransform != null, "ZGDfiMenuTools.SetChildActiveRecursively child {0} not found", childName);
        // The child's own active flag is set; whether it ends up visible still depends on its
        // ancestors being active.
        childTransform.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Walks the hierarchy depth first, assigning the layer to every descendant before the object
    /// itself; despite the parameter name, mask is a single layer index, which Unity limits to 0
    /// through 31.
    /// </summary>
    internal static void SetChildLayerMaskRecursively(UnityEngine.GameObject gameObject, int mask)
    {
        for (var index = 0; index < gameObject.transform.childCount; index++)
        {
            var childTransform = gameObject.transform.GetChild(index);
            JalriNor.ZDebug.Warning(childTransform != null, "ZGDfiMenuTools.SetChildLayerMaskRecursively child {0} not found", index);

            SetChildLayerMaskRecursively(childTransform.gameObject, mask);
        }
        gameObject.layer = mask;
    }

    /// <summary>
    /// Turning off a Behaviour stops its Update-style callbacks but leaves its GameObject active.
    /// </summary>
    public static void SetIsEnabled(UnityEngine.Behaviour widget, bool isEnabled)
    {
        widget.enabled = isEnabled;
    }

    /// <summary>
    /// Builds the list of playable unlocked characters and returns one of them, chosen at random
    /// and converted to its gameplay character type.
    /// </summary>
    public static NorroRel.ZCharacterType GetRandomUnlockedCharacter(ZGDfiMenuDataStorageCharacter dataStorageCharacter)
    {
        var unlockedCharacterList = new List<ZGDfiMenuCharacterType>();
        foreach (ZGDfiMenuCharacterType characterType in System.Enum.GetValues(typeof(ZGDfiMenuCharacterType)))
        {
            // None and Random are selection placeholders, not playable characters, so they never
            // enter the pool.
            if (characterType == ZGDfiMenuCharacterType.None || characterType == ZGDfiMenuCharacterType.Random)
            {
                continue;
            }
            if (dataStorageCharacter.IsCharacterLocked(characterType))
            {
                continue;
            }
            unlockedCharacterList.Add(characterType);
        }
        // The modulo maps the random non-negative integer onto a list index; for example, with 3
        // unlocked characters and Next() returning 7, index 1 is chosen.
        var mcCharacterType = unlockedCharacterList[_random.Next()%unlockedCharacterList.Count];
        var gpCharacterType = ZGDfiMenuCharacterTypeExt.ToGpCharacterType(mcCharacterType);
        return gpCharacterType;
    }
    /// <summary>
    /// Returns the signed step to apply this frame to a counter that animates deltaOpInitial over
    /// countingDuration seconds, limited so that it never goes past the amount still remaining.
    /// </summary>
    public static int GetDeltaPerTick(int deltaOpInitial, int deltaOpRemained, float countingDuration)
    {
        // This is the share of the whole change that falls in this frame; for example, 1000 over 1
        // second at a deltaTime of 0.02 gives 20.
        var deltaModerateSigned = ((float)deltaOpInitial*UnityEngine.Time.deltaTime)/countingDuration;
        // For a negative change the larger value (closer to zero) is the smaller step; for
        // example, initial -1000 with -15 remaining gives max(-15, -20) = -15. For a positive
        // change, 15 remaining gives min(15, 20) = 15.
        var deltaPerTick = deltaOpInitial < 0
            ? System.Math.Max(deltaOpRemained, (int)deltaModerateSigned)
            : System.Math.Min(deltaOpRemained, (int)deltaModerateSigned);
        // A small change can truncate to 0 every frame (100 * 0.016 / 2 = 0.8 becomes 0), so the
        // step falls back to one unit in the direction of the remaining amount and the counter
        // still moves.
        if (deltaPerTick == 0)
        {
            deltaPerTick = deltaOpRemained < 0 ? -1 : 1;
        }
        return deltaPerTick;
    }
    // get resources
    public static TType GetObject<TType>(string name) where TType : class
    {
        // The as-cast yields null both when nothing is found at the path and when the loaded asset
        // is not a TType.
        var obj = UnityEngine.Resources.Load(name, typeof(TType)) as TType;
        return obj;
    }
    public static TType[] FindObjectsOfTypeAll<TType>() where TType : class
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects and loaded assets, not just
        // active scene objects.
        var objArray = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(TType)) as TType[];
        return objArray;
    }
    /// <summary>
    /// Toggles both the Unity Camera and the UICamera on the same transform together, so rendering
    /// and UI event handling stay in step; both components must be present.
    /// </summary>
    public static void ChangeCameraState(UnityEngine.Transform trCamera, bool isEnabled)
    {
        var camera = trCamera.GetComponent<UnityEngine.Camera>();
        var uiCamera = trCamera.GetComponent<UICamera>();
        camera.enabled = isEnabled;
        uiCamera.enabled = isEnabled;
    }

    // unity
    public static TType GetAncestor<TType>(UnityEngine.Transform tr) where TType : UnityEngine.Behaviour
    {
        TType result = null;
        if (tr != null)
        {
            var type = tr.GetComponent<TType>();
            result = type != null
                ? type
                : GetAncestor<TType>(tr.parent);
        }
        return result;
    }
    /// <summary>
    /// Projects the object's pivot into viewport space, where the visible area spans 0 to 1 on both
    /// axes, and tests only x and y; the object's bounds and the depth value are not considered.
    /// </summary>
    public static bool IsGoVisible(UnityEngine.Camera camera, UnityEngine.GameObject go)
    {
        var pointInViewport = camera.WorldToViewportPoint(go.transform.position);
        return (
            pointInViewport.x >= 0
            && pointInViewport.x <= 1
            && pointInViewport.y >= 0
            && pointInViewport.y <= 1
        );
    }
    /// <summary>
    /// Cancels each of the three masters that currently exists; each check is independent, so any
    /// subset of them may be cancelled.
    /// </summary>
    public static void TryCleanUpMasters()
    {
        if (ZGDfiMatchMaster.isExists())
        {
            var matchMaster = ZGDfiMatchMaster.Find();
            matchMaster.Cancel();
        }
        if (ZGDfiEndGameMaster.isExists())
        {
            var commonMaster = ZGDfiEndGameMaster.Find();
            commonMaster.Cancel();
        }
        if (ZGDfiCharacterManageMaster.isExists())
        {
            var manageMaster = ZGDfiCharacterManageMaster.Find();
            manageMaster.Cancel();
        }
    }
    public static string GetEmailFormatted(string email)
    {
        return !string.IsNullOrEmpty(email) ? email.Trim().ToLower() : string.Empty;
    }
    public static string GetPlayerNameFormatted(string name)
    {
        // Only surrounding whitespace is removed and case is kept; null or empty input returns the
        // empty string.
        return !string.IsNullOrEmpty(name) ? name.Trim() : string.Empty;
    }
}internal class ZgDfiMenuScreenObserverBtn : ZGDfiMenuScreenObserver
{
    // inspector
    public ZGDfiMenuScreenType screenType;

    // public
    public override void Observe(ZGDfiMenuScreenBaseController controller, bool isActive)
    {
        // Only notifications for the configured screen type have an effect; any other controller
        // leaves the collider as it is.
        if (controller.screenType == screenType)
        {
            // While its screen is active the button's collider is off, so it receives no clicks;
            // it is turned back on when that screen becomes inactive.
            this.transform.collider.enabled = !isActive;
        }
    }
}internal class ZGDfiMenuPanelBaseController : UnityEngine.MonoBehaviour
{
    // data
    private bool _isShown;

    // component
    private ZGDfiIMenuController _menuController;
    /// <summary>
    /// Locked while the panel is hidden and unlocked while it is shown; Start fetches it, so Show
    /// and Hide depend on Start having run.
    /// </summary>
    private ZGDfiUiGridCellController _gridCellController;

    /// <summary>
    /// Subclasses override this to identify themselves; the base reports Unknown.
    /// </summary>
    public virtual ZGDfiMenuPanelType panelType
    {
        get { return ZGDfiMenuPanelType.Unknown; }
    }
    public bool isShown
    {
        get { return _isShown; }
    }
    protected ZGDfiIMenuController menuController
    {
        get
        {
            return _menuController;
        }
    }

    /// <summary>
    /// Offset relative to the anchor used when shown; the Vector2 is widened to a Vector3 with z =
    /// 0.
    /// </summary>
    protected virtual UnityEngine.Vector3 anchorOffsetActive
    {
        get { return new UnityEngine.Vector2(0, -0.06f); }
    }
    /// <summary>
    /// The hidden offset differs only by x = 5, which moves the panel far to the right of its shown
    /// spot.
    /// </summary>
    protected virtual UnityEngine.Vector3 anchorOffsetPassive
    {
        get { return new UnityEngine.Vector2(5f, -0.06f); }
    }
    /// <summary>
    /// The local-position pair is used only when no enabled UIAnchor is present; both default to
    /// the origin.
    /// </summary>
    protected virtual UnityEngine.Vector3 localPosActive
    {
        get
        {
            return new UnityEngine.Vector3(0, 0);
        }
    }
    protected virtual UnityEngine.Vector3 localPosPassive
    {
        get
        {
            return new UnityEngine.Vector3(0, 0);
        }
    }

    protected virtual void DoStart()
    {
    }
    protected virtual void DoOnDestroy()
    {
    }
    protected virtual void DoShow(object context)
    {
    }
    protected virtual void DoHide()
    {
    }

    public void Start()
    {
        // The menu controller is found by the object name "menu_panel", so a scene with no such
        // object or no ZGDfiMenuController on it fails here.
        var goMenuPanel = UnityEngine.GameObject.Find("menu_panel");
        _menuController = goMenuPanel.GetComponent<ZGDfiMenuController>();

        _gridCellController = GetComponent<ZGDfiUiGridCellController>();
        // Locked before Init so the panel starts in the same locked state that Hide leaves it in.
        _gridCellController.Lock();
        _gridCellController.Init(null);

        // The subclass hook runs after the base fields are set, so DoStart can rely on
        // menuController.
        this.DoStart();
    }
    public void OnDestroy()
    {
        this.DoOnDestroy();
    }
    /// <summary>
    /// An enabled UIAnchor keeps overwriting the transform position, so the anchor offset is
    /// changed instead; without one the local position is set directly.
    /// </summary>
    private void ChangePos(bool isActive)
    {
        var uiAnchor = gameObject.GetComponent<UIAnchor>();
        if (uiAnchor != null && uiAnchor.enabled)
        {
            uiAnchor.relativeOffset = isActive
                ? anchorOffsetActive
                : anchorOffsetPassive;
        }
        else
        {
            transform.localPosition = isActive
                ? localPosActive
                : localPosPassive;
        }
    }
    public void Show(object context = null)
    {
        // DoShow runs before _isShown is set, so isShown still reads false inside the hook.
        this.DoShow(context);
        _isShown = true;

        this.ChangePos(true);
        _gridCellController.Unlock();
    }
    public void Hide()
    {
        // Mirrors Show: the hook first, then the flag, the position and the grid cell lock.
        this.DoHide();
        _isShown = false;

        this.ChangePos(false);
        _gridCellController.Lock();
    }
}internal partial class ZGDfiDevMenuPanelRoomSelect : UnityEngine.MonoBehaviour, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
    // inspector
    public UnityEngine.GameObject goPanelDelegate;
    public ZGDfiDevMenuPanelRoomSelectCell prefabCell;
    public ZGDfiTableView tableView;

    // data
    private RoomEntry _selectedRoomEntry;
    /// <summary>
    /// Table rows in display order; a row index from the table view indexes this list directly.
    /// </summary>
    private readonly System.Collections.Generic.List<RoomEntry> _roomEntries = new System.Collections.Generic.List<RoomEntry>();

    // delegate
    private ZGDfiIDevMenuPanelRoomSelectDelegate _panelDelegate;

    // unity
    void Awake()
    {
        // Fills the entries from the room list the manager already holds, so the table has data
        // before any update event arrives.
        this.UpdateRoomEntries(JalriNor.Skeleton.ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.roomList);
    }
    void Start()
    {
        // Subscribes for later room list changes; this must be matched by the removal in
        // OnDestroy.
        JalriNor.Skeleton.ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.eventRoomListUpdate += this.OnRoomListUpdate;
        // The delegate is resolved in Start, so selection callbacks before then would have no
        // delegate to call.
        _panelDelegate = goPanelDelegate.TryGetScriptOfType<ZGDfiIDevMenuPanelRoomSelectDelegate>();
    }
    void OnDestroy()
    {
        // Unsubscribes only while the manager instance still exists.
        if (JalriNor.Skeleton.ZScriptEgoist<JalriNorPhotonManager>.hasInstance)
        {
            JalriNor.Skeleton.ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.eventRoomListUpdate -= this.OnRoomListUpdate;
        }
    }

    // public
    public RoomEntry selectedRoomEntry
    {
        get { return _selectedRoomEntry; }
    }

    // event-handler
    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
        // Every cell may be selected.
        shouldBeSelected = true;
    }
    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {
        // Only exactly one selected cell counts as a room choice; zero or several selections clear
        // it, and the delegate is told in both cases.
        if (tableView.selectedCellIndeces.Count == 1)
        {
            var index = tableView.selectedCellIndeces[0];
            _selectedRoomEntry = _roomEntries[index];
        }
        else
        {
            _selectedRoomEntry = null;
        }
        _panelDelegate.HandleRoomSelect(_selectedRoomEntry);
    }

    public int numberOfCellsInTableView
    {
        get { return _roomEntries.Count; }
    }
    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
    {
        // Builds a fresh cell from the prefab on each request and fills its labels and checkbox
        // from the entry at that row.
        var roomEntry = _roomEntries[index];

        var cell = ((ZGDfiDevMenuPanelRoomSelectCell)UnityEngine.Object.Instantiate(prefabCell));
        cell.labelName.text = roomEntry.roomName;
        cell.labelCount.text = roomEntry.playerCount;
        cell.checkboxOpen.isChecked = roomEntry.isOpen;

        return cell;
    }

    // public
    public class RoomEntry
    {
        public string roomName;
        public string playerCount;
        public bool isOpen;
        public bool isExist;
    }

    // private
    private void OnRoomListUpdate(IEnumerable<JalriNor.Photon.ZPhotonRoomInfo> roomInfoList)
    {
        // The selection is saved before the entries are rebuilt because the new list holds
        // different entry objects.
        var selectedRoomEntry = _selectedRoomEntry;
        UpdateRoomEntries(roomInfoList);

        tableView.Reload();
        // Selects the default cell first, so there is a selection even if the previous room is
        // gone.
        tableView.SelectCellAtIndexDefault();

        if (selectedRoomEntry != null)
        {
            // Restores the previous choice by matching room name, not by reference. For example,
            // if "A" was selected and the new list is ["B", "A"], index 1 is reselected; if "A"
            // has vanished, the default stays.
            var index = -1;
            for (var i = 0; i < _roomEntries.Count; i++)
            {
                if (_roomEntries[i].roomName == selectedRoomEntry.roomName)
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
            {
                tableView.SelectCellAtIndex(index);
            }
        }
    }
}internal class ZGDfiDevMenuPanelRoomSelectCell : ZGDfiTableViewCell
{
    // inspector
    public UILabel labelName;
    public UILabel labelCount;
    public UICheckbox checkboxOpen;
    public UISprite spriteBackgroundNormal;
    public UISprite spriteBackgroundSelected;

    // miscellaneous
    protected override void DoSelect()
    {
        spriteBackgroundNormal.enabled = false;
        spriteBackgroundSelected.enabled = true;
    }
    protected override void DoDeselect()
    {
        spriteBackgroundNormal.enabled = true;
        spriteBackgroundSelected.enabled = false;
    }
}internal class ZGDfiDevMenuScreenMultiplayerBtn : ZGDfiAbstractButton<ZGDfiDevMenuScreenMultiplayerBtn.BtnType>
{
    public enum BtnType
    {
        Back,
        Next
    }
}internal class ZGDfiDevMenuScreenMultiplayerController : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelCharacterPurchaseDelegate, ZGDfiIMenuPanelCharacterSelectDelegate, ZGDfiIDevMenuPanelRoomSelectDelegate, ZGDfiIButtonDelegate<ZGDfiDevMenuScreenMultiplayerBtn.BtnType>
{
    // inspector
    public UILabel labelCharacter;
    public UILabel labelRoom;
    public UIButton btnStart;

    // property
    private ZGDfiDevMenuPanelRoomSelect.RoomEntry _selectedRoomEntry;

    // setup data
    private ZGDfiMenuCharacterType _selectedCharacterType = ZGDfiMenuCharacterType.None;

    // component
    public UnityEngine.GameObject goPanelCharacterSelect;
    /// <summary>
    /// The panel and data storage are found in InitPanelCharacterSelect, called from DoStart, so
    /// DoShow and the purchase handler depend on DoStart having run.
    /// </summary>
    private ZGDfiMenuPanelCharacterSelect _panelCharacterSelect;
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;

    // init
    private void InitPanelCharacterSelect()
    {
        _panelCharacterSelect = goPanelCharacterSelect.TryGetScriptOfType<ZGDfiMenuPanelCharacterSelect>();
        // Character unlock data is read from the component on the scene object named "!context".
        _dataStorageCharacter = UnityEngine.GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
    }

    // get
    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.DevMultiplayer; }
    }
    /// <summary>
    /// Each access finds the match master again and fetches its module, so a match master must
    /// exist whenever these properties are read.
    /// </summary>
    private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa
    {
        get
        {
            return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>();
        }
    }
    private ZGDfiMatchMasterModuleOnline matchMasterModuleOnline
    {
        get
        {
            return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleOnline>();
        }
    }

    protected override void DoShow(object context)
    {
        // The character picker starts on the character held by the first local player slot.
        var gamerSlot = matchMasterModuleFfa.localPlayers[0];

        _panelCharacterSelect.ReloadDataAndSelectDefault();
        _panelCharacterSelect.SelectCharacter(gamerSlot.characterType);

        var photonManager = JalriNor.Skeleton.ZScriptEgoist<JalriNorPhotonManager>.sharedInstance;
        // If the lobby is already joined and the connection state is not locked, no join is needed
        // and no progress view appears.
        if (photonManager.photonState == JalriNor.Photon.ZPhotonState.MasterServerLobby && !photonManager.isPhotonStateLocked)
        {
            return;
        }
        // Started by name so that StopCoroutine("CoLobbyJoin") in the cancel handler can stop it;
        // a coroutine started by reference could not be stopped this way.
        StartCoroutine("CoLobbyJoin");
    }
    protected override void DoStart()
    {
        // Called before any selection exists, so the start button begins disabled.
        UpdateBtnStartEnableState();

        InitPanelCharacterSelect();
    }

    // private
    private void UpdateBtnStartEnableState()
    {
        // Start becomes enabled only once a room and a real character (anything but None) are both
        // selected; Random counts as a choice.
        if (_selectedRoomEntry != null && _selectedCharacterType != ZGDfiMenuCharacterType.None)
        {
            btnStart.isEnabled = true;
        }
        else
        {
            btnStart.isEnabled = false;
        }
    }
    private NorroRel.ZCharacterType GetGpCharacterType()
    {
        var gpCharacterType = NorroRel.ZCharacterType.Wolf;
        if (_selectedCharacterType == ZGDfiMenuCharacterType.Random)
        {
            gpCharacterType = ZGDfiMenuTools.GetRandomUnlockedCharacter(_dataStorageCharacter);
        }
        else
        {
            gpCharacterType = ZGDfiMenuCharacterTypeExt.ToGpCharacterType(_selectedCharacterType);
        }
        return gpCharacterType;
    }

    System.Collections.IEnumerator CoLobbyJoin()
    {
        // Waits one frame before showing the progress view.
        yield return null;

        var activityView = ZGDfiActivityView.Create(
            TalmeTro.ZLocUtility.String("activity_view_message_join_lobby"),
            true,
            OnLobbyJoinActivityCancelClick,
            TalmeTro.ZLocUtility.String("menu_btn_cancel")
            );
        activityView.Show();

        // Waits, checking once per frame, until the manager's state is no longer locked, so the
        // state read next has settled.
        while (JalriNor.Skeleton.ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.isPhotonStateLocked)
        {
            yield return null;
        }

        // The lobby may have been joined while the state was locked; in that case the view is
        // simply destroyed.
        if (JalriNor.Skeleton.ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.photonState != JalriNor.Photon.ZPhotonState.MasterServerLobby)
        {
            JalriNor.Photon.ZIPhotonJob jobLobbyJoin = new JalriNor.Photon.ZPhotonJobLobbyJoin();
            jobLobbyJoin.Begin();

            // The job is polled every frame until it reports a result, then its success flag
            // decides the branch.
            while (!jobLobbyJoin.isFetched)
            {
                yield return null;
            }
            
            // Both branches close the progress view only if it is still shown.
            if (jobLobbyJoin.isSuccessful)
            {
                if (activityView.isShown)
                {
                    activityView.HideAndDestroy();
                }
            }
            else
            {
                if (activityView.isShown)
                {
                    activityView.HideAndDestroy();
                }

                // On failure an error alert with a single OK button appears, and its handler
                // navigates back.
                ZGDfiAlertView.CreateAndShow(
                    TalmeTro.ZLocUtility.String("alert_view_title_error"),
                    TalmeTro.ZLocUtility.String("alert_view_message_cannot_join_lobby"),
                    OnFailedJoinLobbyAlertButtonClick,
                    -1,
                    true,
                    new []{ TalmeTro.ZLocUtility.String("menu_btn_ok") }
                    );
            }
        }
        else
        {
            Destroy(activityView.gameObject);
        }
    }

    /// <summary>
    /// Stopping the coroutine by name ends the wait loops before the menu moves back.
    /// </summary>
    private void OnLobbyJoinActivityCancelClick(ZGDfiActivityView activityView)
    {
        StopCoroutine("CoLobbyJoin");
        menuController.NavigateWeak(JalriNor.Model.ZDirWay.Backward);
    }

    private void OnFailedJoinLobbyAlertButtonClick(ZGDfiAlertView alertView, int buttonIndex)
    {
        menuController.NavigateWeak(JalriNor.Model.ZDirWay.Backward);
    }

    private static bool Purchase(ZGDfiMenuCharacterType characterType)
    {
        return true;
    }

    // ZGDfiIButtonDelegate<ZGDfiDevMenuScreenMultiplayerBtn.BtnType>
    public void OnClick(ZGDfiDevMenuScreenMultiplayerBtn.BtnType buttonType, object buttonTag)
    {
        // Back returns to the previous screen; Next copies the chosen room and character into the
        // match master and moves forward.
        switch (buttonType)
        {
            case ZGDfiDevMenuScreenMultiplayerBtn.BtnType.Back:
                menuController.NavigateWeak(JalriNor.Model.ZDirWay.Backward);
                break;
            case ZGDfiDevMenuScreenMultiplayerBtn.BtnType.Next:
                // This reads _selectedRoomEntry without a null check, so it depends on Next being
                // reachable only while the start button is enabled, that is, while a room is
                // selected.
                matchMasterModuleOnline.roomName = _selectedRoomEntry.roomName;
                // Every local player slot gets the same selected character (possibly Random) and
                // the current profile's name.
                foreach (var gamerSlot in matchMasterModuleFfa.localPlayers)
                {
                    matchMasterModuleFfa.SetupCurGamerSlot(
                        gamerSlot.playerType,
                        _selectedCharacterType, 
                        JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name
                    );
                }
                menuController.NavigateWeak(JalriNor.Model.ZDirWay.Forward);
                break;
        }
    }
    public void OnPress(ZGDfiDevMenuScreenMultiplayerBtn.BtnType buttonType, bool isPressed)
    {
    }

    // ZGDfiIMenuPanelCharacterSelectDelegate
    public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
    {
        // The label shows the enum member name as text.
        _selectedCharacterType = characterType;
        labelCharacter.text = _selectedCharacterType.ToString();
        this.UpdateBtnStartEnableState();
    }

    // ZGDfiIDevMenuPanelRoomSelectDelegate
    public void HandleRoomSelect(ZGDfiDevMenuPanelRoomSelect.RoomEntry roomEntry)
    {
        _selectedRoomEntry = roomEntry;
        if (_selectedRoomEntry != null)
        {
            labelRoom.text = _selectedRoomEntry.roomName;
        }
        else
        {
            // A cleared selection shows the literal "unset".
            labelRoom.text = "unset";
        }
        this.UpdateBtnStartEnableState();
    }
    public void HandleCharacterPurchase(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
    {
        var isSucceeded = Purchase(characterType);
        if (isSucceeded)
        {
            // Marks the character unlocked in storage, then reloads the picker and selects the
            // purchased character so the change is visible at once.
            var dataStorageCharacter = UnityEngine.GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
            dataStorageCharacter.Unlock(characterType);
            _panelCharacterSelect.ReloadDataAndSelectDefault();
            _panelCharacterSelect.SelectCharacter(characterType);
        }
    }
}internal abstract class ZGDfiEndGameMasterModule : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Serialized so the owner reference and begun flag are kept and editable in the inspector.
    /// </summary>
    [UnityEngine.SerializeField]
    private ZGDfiEndGameMaster _owner;
    [UnityEngine.SerializeField]
    private bool _isBegun;

    public ZGDfiEndGameMaster owner
    {
        get
        {
            return _owner;
        }
        set
        {
            _owner = value;
        }
    }
    public bool isBegun
    {
        get
        {
            return _isBegun;
        }
        protected set
        {
            _isBegun = value;
        }
    }

    /// <summary>
    /// Begin is virtual while End and Cancel are not, and each sets the begun flag before its hook
    /// runs, so hooks see the new state.
    /// </summary>
    public virtual void Begin()
    {
        _isBegun = true;
        DoBegin();
    }
    public void End()
    {
        _isBegun = false;
        DoEnd();
    }
    public void Cancel()
    {
        _isBegun = false;
        DoCancel();
    }

    /// <summary>
    /// Unity's Awake is routed to the DoAwake hook so subclasses can add setup without replacing
    /// it.
    /// </summary>
    protected virtual void Awake()
    {
        DoAwake();
    }

    protected virtual void DoAwake()
    {
    }
    protected virtual void DoBegin()
    {
    }
    protected virtual void DoEnd()
    {
    }
    protected virtual void DoCancel()
    {
    }
}internal class ZGDfiEndGameMasterStage : UnityEngine.MonoBehaviour, ZGDfiIMenuDelegate
{
    [UnityEngine.SerializeField]
    private ZGDfiEndGameMaster _owner;
    [UnityEngine.SerializeField]
    private bool _isBegun;

    public ZGDfiEndGameMaster owner
    {
        get
        {
            return _owner;
        }
        set
        {
            _owner = value;
        }
    }
    public bool isBegun
    {
        get
        {
            return _isBegun;
        }
    }

    /// <summary>
    /// The flag is set before DoBegin, so a stage that ends or cancels its owner from inside
    /// DoBegin still sees itself as begun while that runs.
    /// </summary>
    public void Begin(JalriNor.Model.ZDirWay dirWay, object context = null)
    {
        _isBegun = true;
        DoBegin(dirWay, context);
    }
    public void End()
    {
        _isBegun = false;
        DoEnd();
    }
    /// <summary>
    /// Returns whatever job DoCancel returns; the base hook returns null.
    /// </summary>
    public JalriNor.ZIJob Cancel()
    {
        _isBegun = false;
        var job = DoCancel();
        return job;
    }
    /// <summary>
    /// The base stage does not consume screen direction clicks; returning true means the stage
    /// handled the click.
    /// </summary>
    public virtual bool TryHandleScreenWayClick(JalriNor.Model.ZDirWay dirWay, object context = null)
    {
        return false;
    }

    protected virtual void DoBegin(JalriNor.Model.ZDirWay dirWay, object context = null)
    {
    }
    protected virtual void DoEnd()
    {
    }
    protected virtual JalriNor.ZIJob DoCancel()
    {
        return null;
    }
}internal class ZGDfiEndGameMasterStageCancel : ZGDfiEndGameMasterStage
{
    public ZGDfiMenuScreenType screenType;

    protected override void DoBegin(JalriNor.Model.ZDirWay dirWay, object context = null)
    {
        // Going forward opens the configured screen; any other direction passes Unknown as the
        // target.
        var targetScreenType = dirWay == JalriNor.Model.ZDirWay.Forward ? screenType : ZGDfiMenuScreenType.Unknown;
        // Navigation happens before the owner is cancelled.
        owner.menuController.NavigateStrong(dirWay, targetScreenType, context);
        owner.Cancel();
    }
}internal class ZGDfiEndGameMasterStageEnd : ZGDfiEndGameMasterStage
{
    public ZGDfiMenuScreenType screenType;

    protected override void DoBegin(JalriNor.Model.ZDirWay dirWay, object context = null)
    {
        // With Unknown configured the stage skips navigation and only ends the owner.
        if (screenType != ZGDfiMenuScreenType.Unknown)
        {
            owner.menuController.NavigateStrong(dirWay, screenType, context);
        }
        owner.End();
    }
}internal class ZGDfiEndGameMasterStageScreen : ZGDfiEndGameMasterStage
{
    public ZGDfiMenuScreenType screenType;

    protected override void DoBegin(JalriNor.Model.ZDirWay dirWay, object context = null)
    {
        // Pushes a screen lock keyed by this stage; DoEnd and DoCancel pop it with the same key,
        // so the lock is held only while the stage is begun.
        JalriNor.Skeleton.ZScriptController<ZGDfiMenuController>.Find().PushScreenLock(this, false);

        // If the target screen is already shown, navigation is skipped and only the lock is taken.
        if (!owner.menuController.IsScreenShown(screenType))
        {
            var targetScreenType = dirWay == JalriNor.Model.ZDirWay.Forward ? screenType : ZGDfiMenuScreenType.Unknown;
            owner.menuController.NavigateStrong(dirWay, targetScreenType, context);
        }
    }

    protected override void DoEnd()
    {
        JalriNor.Skeleton.ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
    }
    protected override JalriNor.ZIJob DoCancel()
    {
        JalriNor.Skeleton.ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
        return null;
    }
    /// <summary>
    /// Every direction click is consumed and passed to the owner to pick the next stage.
    /// </summary>
    public override bool TryHandleScreenWayClick(JalriNor.Model.ZDirWay dirWay, object context = null)
    {
        owner.SwitchStage(this, dirWay, context);
        return true;
    }
}
