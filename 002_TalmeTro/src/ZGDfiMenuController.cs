/*
 * Drives menu navigation. It keeps the shown screen, a stack of screen types for going back, a
 * list of shown panels, delegates that can intercept navigation, and a pile of lock values that
 * gates party invites. StartMenu must run before any navigation: it shows the first screen, seeds
 * the stack and registers player status, daily rewards and invite autochecks. DoDestroy releases
 * these registrations. Screens and panels are found by GameObject name derived from their type.
 * Queued invites are processed whenever the top lock value is false: on each invite event and on
 * each lock push or pop.
 */
using System.Collections.Generic;
using UC.SNS;
using UnityEngine;
using NorroRel;
using TalmeTro;
using ZGGp;
using JalriNor;
using JalriNor.Model;
using JalriNor.Skeleton;
using Object = UnityEngine.Object;

internal class ZGDfiMenuController : ZScriptController< ZGDfiMenuController >, ZGDfiIMenuController {
    #region variable

    /// <summary>
    /// Null until StartMenu runs; IsScreenShown and NavigateStrong dereference it.
    /// </summary>
    private ZGDfiMenuScreenBaseController _screenShown;
    private List<ZGDfiMenuPanelBaseController> _panelShownList = new List<ZGDfiMenuPanelBaseController>();
    /// <summary>
    /// The bottom entry is the start screen. Forward pushes the target screen; Backward pops the
    /// current screen and shows the new top.
    /// </summary>
    private readonly Stack< ZGDfiMenuScreenType > _screenStack = new Stack<ZGDfiMenuScreenType>();
    
    /// <summary>
    /// NavigateWeak asks these delegates from the last added to the first.
    /// </summary>
    private List< ZGDfiIMenuDelegate > _menuDelegateList = new List<ZGDfiIMenuDelegate>( );

    /// <summary>
    /// Holds lock values per owner; only a false top value lets TryHandlePartyInvite consume
    /// invites.
    /// </summary>
    private NorroRel.ZValuePile< bool > _pileScreenLock = new NorroRel.ZValuePile<bool>();

    #endregion
    
    #region method

    /// <summary>
    /// Reverses the registrations made in StartMenu and DoStart. Each one is guarded by
    /// hasInstance, so teardown does not require those managers to still exist.
    /// </summary>
    protected override void DoDestroy() {
        if ( ZScriptEgoist< ZGDfiPlayerStatusManager >.hasInstance ) {
            ZScriptEgoist< ZGDfiPlayerStatusManager >.sharedInstance.PopPlayerStatus( this );
        }

        if ( ZScriptEgoist< ZGDfiDailyRewardManager >.hasInstance ) {
            ZScriptEgoist< ZGDfiDailyRewardManager >.sharedInstance.canGiveReward = false;
        }

        if ( ZScriptEgoist< ZGDfiHiServicePartyInvite >.hasInstance ) {
            ZScriptEgoist< ZGDfiHiServicePartyInvite >.sharedInstance.PopAutocheck( this );
            ZScriptEgoist< ZGDfiHiServicePartyInvite >.sharedInstance.eventInviteRecieved -= this.OnEventInviteRecieved;
        }

        if ( ZScriptEgoist< ZGDfiEventDispatcher >.hasInstance ) {
            ZScriptEgoist< ZGDfiEventDispatcher >.sharedInstance.eventOuyaTrialGameTimeExpired -= this.OnOuyaTrialGameTimeExpited;
        }
    }

    public ZGDfiMenuScreenBaseController screenShown {
        get {
            return _screenShown;
        }
    }

    protected override void DoStart() {
        // Keeps the screen awake until StartMenu restores the system setting.
        Screen.sleepTimeout = ( int )SleepTimeout.NeverSleep;

        Time.timeScale = 1f;

        // The profile is saved here on every start, including on devices that are not Ouya.
        TryUnlockCharactersForOuya();

        ZScriptEgoist< ZGDfiEventDispatcher >.sharedInstance.eventOuyaTrialGameTimeExpired += this.OnOuyaTrialGameTimeExpited;
    }

    public void StartMenu( ZGDfiMenuScreenType startScreen ) {
        // Pushes false as this controller's base value, so invites can be handled once the menu is
        // up unless another owner pushes true.
        _pileScreenLock.Push( this, false );
            ZGDfiMenuScreenType screenType = startScreen;
            ZGDfiMenuScreenBaseController screenController = GetController( screenType );
            _screenShown = screenController;
            _screenShown.Show( null );
            // This first entry must stay on the stack. A Backward navigation from here would empty
            // the stack, and Peek would then throw InvalidOperationException.
            _screenStack.Push( _screenShown.screenType );

        Screen.sleepTimeout = ( int )SleepTimeout.SystemSetting;

        ZScriptEgoist< ZGDfiPlayerStatusManager>.sharedInstance.PushPlayerStatus(
            this, TalmeTro.ZPlayerStatus.Menu );


        ZScriptEgoist< ZGDfiDailyRewardManager >.sharedInstance.canGiveReward = true;

        ZScriptEgoist< ZGDfiHiServicePartyInvite >.sharedInstance.PushAutocheck( true, this );

        ZScriptEgoist< ZGDfiHiServicePartyInvite >.sharedInstance.eventInviteRecieved += this.OnEventInviteRecieved;

        // The flag is cleared right after the attempt, so the interstitial is tried only once per
        // request.
        if ( ZScriptEgoist< ZGDfiSceneManager >.sharedInstance.shouldShowInterstitialOnStartMenu ) {
            ZScriptEgoist< ZGDfiInnerAdManager >.sharedInstance.TryShowInterstitial( true );
            ZScriptEgoist< ZGDfiSceneManager >.sharedInstance.shouldShowInterstitialOnStartMenu = false;
        }

        ZScriptEgoist< ZGDfiPromotionManager >.sharedInstance.TryShowAvailablePromotion();
    }

    private void OnEventInviteRecieved() {
        this.TryHandlePartyInvite();
    }

    /// <summary>
    /// Releases invites from index 0 one at a time. Stale invites are dropped, and the first fresh
    /// invite starts a join job and ends the loop; later invites stay queued. With an invite sent
    /// 20 s ago, -20 + 30 = 10, which is at least 5, so the game joins. At 27 s ago the value is 3,
    /// so the invite is discarded.
    /// </summary>
    private void TryHandlePartyInvite() {
        if ( _pileScreenLock.topValue == false ) {
            while ( ZScriptEgoist< ZGDfiHiServicePartyInvite >.sharedInstance.invitesCount > 0 ) {
                TalmeTro.PartyInvite.ZPartyInvite invite = ZScriptEgoist< ZGDfiHiServicePartyInvite >.sharedInstance.ReleaseInvite( 0 );

                // The cast truncates toward zero; a send time in the future gives a value above
                // 30.
                int secondsRemaining = ( int )( invite.sendTime - ZScriptEgoist< JalriNor.Global.ZTimeManager >.sharedInstance.nowUtc ).TotalSeconds + 30;

                bool shouldJoin = ( secondsRemaining >= 5 );
                if ( shouldJoin ) {
                    ZGDfiMenuJobMatchJoin jobMatchJoin = new ZGDfiMenuJobMatchJoin( invite, this );
                    jobMatchJoin.Begin();
                    break;
                }
            }
        }
    }

    public bool IsScreenShown( ZGDfiMenuScreenType screenType ) {
        return _screenShown.screenType == screenType;
    }

    /// <summary>
    /// The first delegate that returns true consumes the click. If none does, the click falls back
    /// to NavigateStrong, where the Unknown screen type is only used for Forward.
    /// </summary>
    public void NavigateWeak( ZDirWay dirWay, object context = null ) {
        bool canHandle = false;
        for ( int iDX = _menuDelegateList.Count - 1; iDX >= 0; iDX-- ) {
            canHandle = _menuDelegateList[ iDX ].TryHandleScreenWayClick( dirWay, context );
            if ( canHandle ) {
                break;
            }
        }

        if ( !canHandle ) {
            this.NavigateStrong( dirWay, ZGDfiMenuScreenType.Unknown, context );
        }
    }

    /// <summary>
    /// For example, with the stack at [Root, Shop], Backward pops Shop and shows Root, leaving
    /// [Root]. The context is handed only to the screen being shown.
    /// </summary>
    public void NavigateStrong( ZDirWay dirWay, ZGDfiMenuScreenType screenType, object context = null ) {
        ZGDfiMenuScreenType targetType = ZGDfiMenuScreenType.Unknown;

        switch ( dirWay ) {
            case ZDirWay.Forward:
                targetType = screenType;
                _screenStack.Push( screenType );
                break;
            case ZDirWay.Backward:
                _screenStack.Pop();
                targetType = _screenStack.Peek();
                break;
        }

        // The new controller is looked up before the current screen is hidden. If no object has
        // that name, GetComponent on null throws, and the old screen stays shown.
        ZGDfiMenuScreenBaseController newController = GetController( targetType );

        _screenShown.Hide();
        _screenShown = newController;

        _screenShown.Show( context );
    }

    public void AddMenuDelegate( ZGDfiIMenuDelegate menuDelegate ) {
        _menuDelegateList.Add( menuDelegate );
    }

    public void RemoveMenuDelegate( ZGDfiIMenuDelegate menuDelegate ) {
        _menuDelegateList.Remove( menuDelegate );
    }

    /// <summary>
    /// Calling show twice adds the same panel twice. A single hide then removes only one entry, so
    /// IsPanelShown still returns true.
    /// </summary>
    public void ChangePanelState(ZGDfiMenuPanelType panelType, bool isShow)
    {
        string panelName = panelType.ToCanvasName();
        GameObject panelContainer = GameObject.Find(panelName);
        ZGDfiMenuPanelBaseController panelController = panelContainer.GetComponent< ZGDfiMenuPanelBaseController >();

        if ( isShow ) {
            _panelShownList.Add( panelController );
            panelController.Show( null );
        } else {
            _panelShownList.Remove( panelController );
            panelController.Hide();
        }
    }

    /// <summary>
    /// Answers from the tracked list, not from the panel's own state.
    /// </summary>
    public bool IsPanelShown( ZGDfiMenuPanelType panelType ) {
        int index = _panelShownList.FindIndex( item => item.panelType == panelType );
        var isShown = ( index != -1);
        return isShown;
    }

    public ZGDfiMenuPanelBaseController GetPanelShown( ZGDfiMenuPanelType panelType ) {
        var panelController = _panelShownList.Find( item => item.panelType == panelType );
        return panelController;
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects by default. This method changes neither
    /// _screenShown nor the screen stack.
    /// </summary>
    public void HideAll() {
        ZGDfiMenuScreenBaseController[] screenControllers = transform.GetComponentsInChildren< ZGDfiMenuScreenBaseController >();

        foreach ( ZGDfiMenuScreenBaseController screenController in screenControllers ) {
            if ( screenController.isShown ) {
                screenController.Hide();
            }
        }
    }
    
    /// <summary>
    /// Push and Pop both retry invites, so any invite queued while the menu was locked is handled
    /// as soon as the top value becomes false.
    /// </summary>
    public void PushScreenLock(object owner, bool value) {
        _pileScreenLock.Push( owner, value );
        this.TryHandlePartyInvite();
    }

    public void PopScreenLock( object owner ) {
        _pileScreenLock.Pop( owner );
        this.TryHandlePartyInvite();
    }

    /// <summary>
    /// Asks the scene masters in a fixed order: match, then end game, then character management.
    /// The first one that exists decides the answer, and the result is None when none exists.
    /// </summary>
    public ZGDfiMenuCharacterType curGamerCharacter {
        get {
            var characterType = ZGDfiMenuCharacterType.None;
            if (ZGDfiMatchMaster.isExists()) {
                var mmFFA = ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>();
                characterType = mmFFA.localPlayers[0].characterType;
            } else if (ZGDfiEndGameMaster.isExists()) {
                var eegContext = ZGDfiEndGameMaster.Find().egContext;
                // An end-game context whose modeDef is not FfaDef makes this cast throw
                // InvalidCastException.
                var ffaDef = (ZGDfiEgContext.FfaDef)eegContext.modeDef;
                characterType = ffaDef.selfOutcome.characterType.ToMenuCharacterType();
            } else if (ZGDfiCharacterManageMaster.isExists()) {
                var cmmUpg = ZGDfiCharacterManageMaster.Find().GetModule<ZGDfiCharacterManageMasterModuleUpgrade>();
                characterType = cmmUpg.characterType;
            }
            return characterType;
        }
    }

    #endregion

    #region static method

    /// <summary>
    /// Maps the screen type to an object name and returns that object's screen controller
    /// component.
    /// </summary>
    private static ZGDfiMenuScreenBaseController GetController( ZGDfiMenuScreenType screenType ) {
        string controllerName = screenType.ToScreenName();
        GameObject controllerObject = GameObject.Find( controllerName );
        ZGDfiMenuScreenBaseController screenController = controllerObject.GetComponent< ZGDfiMenuScreenBaseController >( );

        return screenController;
    }

    /// <summary>
    /// On Ouya, unlocks every locked character except Random and None. Each Unlock call also starts
    /// its own synchronize job.
    /// </summary>
    private static void TryUnlockCharactersForOuya() {
        bool isOuya = ZScriptEgoist< ZGDfiDeviceManager >.sharedInstance.IsOuya();
        if ( isOuya ) {
            ZGDfiMenuDataStorageCharacter storageCharacter = GameObject.Find( "!context" ).GetComponent< ZGDfiMenuDataStorageCharacter >();

            foreach ( ZGDfiMenuCharacterType characterType in System.Enum.GetValues( typeof(ZGDfiMenuCharacterType) ) ) {
                if ( (characterType == ZGDfiMenuCharacterType.Random) ||
                     (characterType == ZGDfiMenuCharacterType.None) )
                {
                    continue;
                }

                bool isLocked = storageCharacter.IsCharacterLocked( characterType );
                if ( isLocked ) {
                    storageCharacter.Unlock( characterType );
                }
            }
        }

        ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.Save();
    }

    /// <summary>
    /// Cleans up the masters, then pushes Root on top of the existing stack instead of clearing it.
    /// </summary>
    private void OnOuyaTrialGameTimeExpited() {
        ZGDfiMenuTools.TryCleanUpMasters();

        this.NavigateStrong( ZDirWay.Forward, ZGDfiMenuScreenType.Root, null );
    }

    #endregion
}
