/*
 * Runs the matchmaking stage of the match-master flow and then switches the owner's stage forward
 * or back depending on the outcome. DoBegin picks one of three coroutine scenarios: party creator,
 * party joiner or random match. Each scenario steps through a chain of sub-coroutines that share
 * one Context, and each step runs only while that context is still successful. Every activity view
 * and Photon job started along the way is recorded in _resources so that DoCancel can free them.
 * On success, the room data gathered in the context is copied into the owner's network config; the
 * random scenario can instead fall back to a local match against AI bots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SyviLia.Photon;
using NorroRel;
using TalmeTro;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Model;
using JalriNor.Photon;
using JalriNor.Skeleton;

class ZGDfiMatchMasterStageMatchMake : ZGDfiMatchMasterStage {

  /// <summary>
  /// Shared event code: the party creator raises it once all occupied slots are waiting, and each
  /// joiner waits for it before starting matchmaking.
  /// </summary>
  private const byte MatchMakePartyReadyEventCode = 83;
  /// <summary>
  /// Room property key that SetRoomStateToPartySetup writes the PartySetup room state under.
  /// </summary>
  private const byte RoomStateParamCode           = 3;

  private enum State {
    Preparing,
    Processing,
    Cancelled,
    OperationFailed,
    ConfirmationFailed,
    Success
  }

  /// <summary>
  /// Result holder passed down the scenario chain. Cancel and Fail set separate flags, and
  /// isSuccessful becomes false after either one. The stored error coroutine is only created when a
  /// step fails; its body does not run until the scenario starts it at the end, because iterators
  /// run lazily.
  /// </summary>
  private class Context {

    /// <summary>
    /// CoMatchMake fills roomName, roomClientNrs and localClientNr, CoMasterSelect fills
    /// roomMasterNr, and CoFetchForcePseudoNetworkFactor fills forcePseudoNetworkFactor.
    /// </summary>
    public string    roomName;
    public int[]     roomClientNrs;
    public int?      localClientNr;
    public int?      roomMasterNr;
    public float?    forcePseudoNetworkFactor;
    private bool     _isCancelPressed;
    private bool     _isCancelled;
    private bool     _isFailed;
    private IEnumerator _coErrorAlert;

    public Context() {

    }

    public void Cancel() {
      _isCancelled = true;
    }

    /// <summary>
    /// Stores the alert first and then sets the cancelled flag. A later call replaces any alert
    /// stored earlier.
    /// </summary>
    public void Cancel(IEnumerator coErrorAlert) {
      _coErrorAlert = coErrorAlert;
      Cancel();
    }

    /// <summary>
    /// Marks failure without setting isCancelled, so the random scenario can still offer the AI
    /// fallback afterwards.
    /// </summary>
    public void Fail(IEnumerator coErrorAlert) {
      _isFailed     = true;
      _coErrorAlert = coErrorAlert;
    }

    public void Reset() {
      _isCancelled  = false;
      _isFailed     = false;
      _coErrorAlert = null;
    }

    public bool isCancelled {
      get { return _isCancelled; }
    }

    public bool isFailed {
      get { return _isFailed; }
    }

    public IEnumerator coErrorAlert {
      get { return _coErrorAlert; }
    }

    public bool   isSuccessful {
      get {
        bool rc = !isCancelled && !isFailed;
        return rc;
      }
    }

    public override string ToString() {
      return string.Format( "[Context: isSuccessful={0}, isCancelled={1}, isFailed={2}, coErrorAlert={3}]", isSuccessful, isCancelled, isFailed, coErrorAlert );
    }
  }

  /// <summary>
  /// Adds the party module and this player's slot index, which the party scenario uses to tell its
  /// own slot events apart from other players' events.
  /// </summary>
  private class ContextParty : Context {

    public ZGDfiMatchMasterModuleParty  moduleParty;
    public int?                         localSlotIndex;
    private bool                        _isOtherPlayerLeave;

    public ContextParty() {

    }

  }

  /// <summary>
  /// Every retained activity and every Photon job started through the Resource helpers is added
  /// here and freed by DoCancel. The list is cleared only when the stage begins.
  /// </summary>
  private List<NorroRel.ZResource>   _resources = new List<NorroRel.ZResource>();

  public ZGDfiMatchMasterStageMatchMake() {

  }

  /// <summary>
  /// When moving forward, a party member whose module is activated runs the creator or joiner flow,
  /// and anyone else runs the random flow. When moving backward, the stage passes straight through
  /// to the previous one.
  /// </summary>
  protected override void DoBegin( ZDirWay dirWay ) {
    _resources.Clear();

    if ( dirWay == ZDirWay.Forward ) {
      ZGDfiMatchMasterModuleParty  moduleParty = owner.GetModule< ZGDfiMatchMasterModuleParty >();
      if ( moduleParty.isActivated ) {
        if ( moduleParty.isCreator ) {
          ZGDfiMatchMasterModulePartyCreator  moduleCreator = owner.GetModule< ZGDfiMatchMasterModulePartyCreator >();

          // The creator's job receives every client in the party, its own number included; the
          // joiner's job receives only its own number.
          var clientNrs = new List< int >( moduleCreator.otherClientNrs );
          clientNrs.Add( moduleParty.localClientNr );

          var jobMatchMake = new ZPhotonExJobMatchMakePartyCreator( moduleParty.roomName, moduleParty.localClientNr, clientNrs );
          // Only the creator passes a failure callback, which puts the room back into the
          // PartySetup state when matchmaking does not complete.
          StartCoroutine( CoPartyScenario( CoPartyCreatorWaitReady, jobMatchMake, SetRoomStateToPartySetup ) );

        } else {
          var jobMatchMake = new ZPhotonExJobMatchMakePartyJoiner( moduleParty.roomName, moduleParty.localClientNr );
          StartCoroutine( CoPartyScenario( CoPartyJoinerWaitReady, jobMatchMake, null ) );
        }
      } else {
        StartCoroutine( CoRandomScenario() );
      }

    } else {
      owner.SwitchStage( this, ZDirWay.Backward );
    }
  }

  /// <summary>
  /// Stops the running scenario coroutines and frees each recorded resource. Non-null jobs returned
  /// by Free are chained into one unbreakable sequence for the caller to run. If no resource
  /// returns a job, the result is null.
  /// </summary>
  protected override ZIJob DoCancel() {
    StopAllCoroutines();

    // stop all jobs and activities
    var jobs = new List< ZIJob >();
    foreach ( var resource in _resources ) {
      var job = resource.Free();
      if ( job != null ) {
        jobs.Add( job );
      }
    }
    ZIJob rcJob = null;
    if ( jobs.Count > 0 ) {
      rcJob = new ZJobSequenceUnbreakable( jobs );
    }

    return rcJob;
  }

  /// <summary>
  /// Shared party flow: app version check, then the role-specific ready wait, then matchmaking,
  /// master selection and network confirmation. Each later step runs only while the context is
  /// successful. A cancel press, or another slot's player leaving, cancels the context; another
  /// player returning to the menu fails it. At the end the room data goes into the config, or the
  /// error alert is shown and the stage goes back.
  /// </summary>
  private IEnumerator CoPartyScenario( Func< ContextParty, IEnumerator > funcCoWait, ZPhotonJob< ZPhotonExAnsMatchMake > jobMatchMake, Action funcOnFailure ) {
    var context = new ContextParty();
    context.moduleParty   = owner.GetModule< ZGDfiMatchMasterModuleParty >();
    context.localSlotIndex= context.moduleParty.localSlotIndex;

    // The local player's own leave event is ignored; any other slot leaving cancels the wait.
    Action< int > funcPlayerLeave = ( int slotIndex ) => {
      if ( slotIndex != context.localSlotIndex ) {
        context.Cancel();
      }
    };
    context.moduleParty.eventPlayerLeave += funcPlayerLeave;

    Action< ZGDfiActivityView > funcOnCancelPressed = ( activityView ) => {
      context.Cancel();
    };
    ResourceRetainActivity( this, ZLocUtility.String( "activity_view_message_waiting_players" ), funcOnCancelPressed, ZLocUtility.String( "menu_btn_cancel" ) );
    yield return StartCoroutine( CoCheckAppVersion( context ) );
    if ( context.isSuccessful ) {
  
      yield return StartCoroutine( funcCoWait( context ) );
      if ( context.isSuccessful ) {
        ResourceReleaseActivity( this );
        ResourceRetainActivity( this, ZLocUtility.String( "activity_view_message_match_creation" ), funcOnCancelPressed, ZLocUtility.String( "menu_btn_cancel" ) );

        // Subscribed only after the ready phase, so that during matchmaking another slot switching
        // back to InMenu aborts this player too: it moves its own slot to InMenu and fails with
        // the other-player alert.
        Action< int, string, object > funcOnSlotParamChanged = ( int index, string key, object value ) => {
          if ( index != context.moduleParty.localSlotIndex && key.Equals( ZGDfiMatchMasterModuleParty.SlotParamKey.slotState ) ) {
            var slotState = (ZGDfiMatchMasterModuleParty.SlotState) ZEnum.FromString( typeof(ZGDfiMatchMasterModuleParty.SlotState), value as string );
            if ( slotState == ZGDfiMatchMasterModuleParty.SlotState.InMenu ) {
              context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.InMenu );
              context.Fail( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_sorry" ), ZLocUtility.String( "alert_view_message_match_cancel_other" ) ) );
            }
          }
        };
        context.moduleParty.eventSlotParamChanged += funcOnSlotParamChanged;
        yield return StartCoroutine( CoMatchMake( context, jobMatchMake, ZLocUtility.String( "alert_view_message_match_cancel_try_again" ) ) );
        if ( context.isSuccessful ) {
          yield return StartCoroutine( CoMasterSelect( context ) );
          if ( context.isSuccessful ) {
            ResourceReleaseActivity( this );
            // The activity is retained again without a cancel callback, so the confirmation step
            // cannot be cancelled from the activity view.
            ResourceRetainActivity( this, ZLocUtility.String( "activity_view_message_match_creation" ), null, null );
            yield return StartCoroutine( CoShowConfirmAlertNetwork( context ) );
          }
        }
        // Both handlers are removed on the normal path so they do not outlive this scenario on the
        // party module.
        context.moduleParty.eventSlotParamChanged -= funcOnSlotParamChanged;
      }
    }
    ResourceReleaseActivity( this );
    context.moduleParty.eventPlayerLeave -= funcPlayerLeave;

    // Reaching this branch means every step succeeded, so localClientNr and roomMasterNr were set
    // and .Value is safe to read.
    if ( context.isSuccessful ) {
      var gpConfig = owner.GetOrCreateGpConfig();
      var networkDef = (ZGpConfig.NetworkDef)gpConfig.mediumDef;
      networkDef.roomName      = context.roomName;
      networkDef.roomClientNrs = context.roomClientNrs;
      networkDef.localClientNr = context.localClientNr.Value;
      networkDef.roomMasterNr  = context.roomMasterNr.Value;
      owner.SwitchStage( this, ZDirWay.Forward );
      
    } else {
      if ( context.coErrorAlert != null ) {
        yield return StartCoroutine( context.coErrorAlert );
      }
      // On any failure or cancellation the player's slot returns to InMenu before the failure
      // callback runs and the stage goes back.
      context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.InMenu );
      if ( funcOnFailure != null ) {
        funcOnFailure();
      }
      owner.SwitchStage( this, ZDirWay.Backward );
    }
  }

  /// <summary>
  /// Marks this slot as waiting and then polls each frame until the creator's ready event arrives
  /// or the context is cancelled. On cancel, the pending event wait is force-fetched and any
  /// restoring job is allowed to finish. A failed wait returns the slot to InMenu and records an
  /// error alert. Success moves the slot to InMatchmake.
  /// </summary>
  private IEnumerator CoPartyJoinerWaitReady( ContextParty context ) {
    context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.WaitOthers );

    ZPhotonJobEventWait jobWaitReady = new ZPhotonJobEventWait( MatchMakePartyReadyEventCode, null, null );
    ResourceBeginPhotonJob( jobWaitReady );
    while ( ! jobWaitReady.isFetched && ! context.isCancelled ) {
      yield return null;
    }

    if ( context.isCancelled ) {
      yield return StartCoroutine( CoTryForceFetchAndRestore( jobWaitReady, ZPhotonAnsCode.OperationCancelled ) );
      context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.InMenu );

    } else if ( ! jobWaitReady.isSuccessful ) {
      context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.InMenu );
      context.Fail( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_error" ), ZLocUtility.String( "alert_view_message_match_cancel_try_again" ) ) );

    } else {
      context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.InMatchmake );

    }
  }

  private bool CheckPartyReady( ZGDfiMatchMasterModuleParty moduleParty ) {
    bool  isReady = true;
    // Scans every slot index up to ZConst.maxSlotsCount, including slots nobody occupies, and
    // stops at the first slot that blocks readiness.
    for ( int i=0; i<ZConst.maxSlotsCount; ++i ) {
      ZGDfiMatchMasterModuleParty.SlotState slotState = moduleParty.GetSlotState( i );
      // The party counts as ready only when every occupied slot is waiting. Empty slots are
      // ignored, and any slot still in the menu or already matchmaking blocks readiness.
      if ( slotState != ZGDfiMatchMasterModuleParty.SlotState.Empty && slotState != ZGDfiMatchMasterModuleParty.SlotState.WaitOthers ) {
        isReady = false;
        break;
      }
    }
    return isReady;
  }

  /// <summary>
  /// Marks the creator as waiting, then recomputes readiness whenever any slot parameter changes
  /// and polls each frame until the party is ready or cancelled. When the party is ready it raises
  /// the shared ready event that joiners wait on. A failed raise returns the slot to InMenu and
  /// fails with a cannot-create alert.
  /// </summary>
  private IEnumerator CoPartyCreatorWaitReady( ContextParty context ) {
    context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.WaitOthers );

    // An initial check is needed because the slots may already be ready before any change event
    // fires.
    var   isPartyReady = CheckPartyReady( context.moduleParty );
    Action< int, string, object > funcOnChangeSlotParam = ( int slotIndex, string paramKey, object newValue ) => {
      isPartyReady  = CheckPartyReady( context.moduleParty );
    };
    context.moduleParty.eventSlotParamChanged += funcOnChangeSlotParam;
    while ( ! context.isCancelled && ! isPartyReady ) {
      yield return null;
    }
    context.moduleParty.eventSlotParamChanged -= funcOnChangeSlotParam;

    if ( context.isCancelled ) {
      context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.InMenu );

    } else {
      ZIPhotonJob jobSendReady = new ZPhotonJobEventRaise( MatchMakePartyReadyEventCode, null, true, null );
      yield return StartCoroutine( CoBeginAndWaitJob( jobSendReady ) );

      if ( ! jobSendReady.isSuccessful ) {
        context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.InMenu );
        context.Fail( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_sorry" ), ZLocUtility.String( "alert_view_message_cannot_create_match" ) ) );

      } else {
        context.moduleParty.SetSelfSlotState( ZGDfiMatchMasterModuleParty.SlotState.InMatchmake );

      }
    }
  }

  /// <summary>
  /// Begins the room-property job without waiting for it and without adding it to _resources, so
  /// DoCancel does not free it.
  /// </summary>
  private void SetRoomStateToPartySetup() {
    var roomProps = ZPhotonUtility.CreateData( RoomStateParamCode, SyviLia.Photon.ZPhotonExRoomState.PartySetup );
    var job       = new ZPhotonJobRoomSetProperties( roomProps, true );

    job.Begin();
  }

  /// <summary>
  /// Random flow: internet check, app version check, forced-AI roll, wait for Photon to unlock,
  /// matchmaking and master selection, then network confirmation. A failed app version check rules
  /// out the AI fallback. Any other failure that is not a cancel offers a timed AI-match prompt
  /// instead; accepting it builds a pseudo-network config, declining it cancels.
  /// </summary>
  private IEnumerator CoRandomScenario() {
    bool                couldPlayWithAi = true;
    ZGDfiMatchMasterStageMatchMake.Context  context = new ZGDfiMatchMasterStageMatchMake.Context();

    Action< ZGDfiActivityView > funcOnCancelPressed = ( activityView ) => {
      context.Cancel();
    };
    ResourceRetainActivity( this, ZLocUtility.String( "activity_view_message_match_creation" ), funcOnCancelPressed, ZLocUtility.String( "menu_btn_cancel" ) );

    yield return StartCoroutine( CoCheckInternet( context ) );
    if ( context.isSuccessful ) {
      // check application version
      yield return StartCoroutine( CoCheckAppVersion( context ) );
      if ( context.isSuccessful == false ) {
        couldPlayWithAi = false;
      } else {
        yield return StartCoroutine( CoFetchForcePseudoNetworkFactor( context ) );
        if ( context.isSuccessful ) {
          // check force pseudonetwork (server request)
          var shouldForcePseudoNetwork = ZMath.PlayRandom_0_1( context.forcePseudoNetworkFactor.Value );
          if ( shouldForcePseudoNetwork ) {
            context.Fail( null );
          }

          // check photon state
          if ( context.isSuccessful ) {
            yield return StartCoroutine( CoWaitPhotonStateUnlock( context ) );
            if ( context.isSuccessful ) {
              var jobMatchMake = new ZPhotonExJobMatchMakeRandom( null, owner.modeType, owner.playerGrade );
              yield return StartCoroutine( CoMatchMake( context, jobMatchMake, null ) );
              if ( context.isSuccessful ) {
                yield return StartCoroutine( CoMasterSelect( context ) );
                if ( context.isSuccessful ) {
                  ResourceReleaseActivity( this );
                  ResourceRetainActivity( this, ZLocUtility.String( "activity_view_message_match_creation" ), null, null );
                }
              }
            }
          }
        }
      }
    }
    ResourceReleaseActivity( this );

    if ( context.isSuccessful ) {
      yield return StartCoroutine( CoShowConfirmAlertNetwork( context ) );
    } else if ( ! context.isCancelled && couldPlayWithAi ) {
      yield return StartCoroutine( CoShowConfirmAlertPseudo( context ) );
    }

    if ( context.isSuccessful ) {
      var gpConfig = owner.GetOrCreateGpConfig();

      var networkDef = (ZGpConfig.NetworkDef) gpConfig.mediumDef;
      networkDef.roomName      = context.roomName;
      networkDef.roomClientNrs = context.roomClientNrs;
      networkDef.localClientNr = context.localClientNr.Value;
      networkDef.roomMasterNr  = context.roomMasterNr.Value;
      owner.SwitchStage( this, ZDirWay.Forward );
      
    } else if ( ! context.isCancelled && couldPlayWithAi ) {
      var gpConfig = owner.GetOrCreateGpConfig();

      var ffaDef   = (ZGpConfig.FfaDef) gpConfig.modeDef;
      // The integer overload of Random.Range excludes its upper bound, so this picks 2 or 3 bots.
      // For example, one local slot plus 3 bots gives 4 players when choosing the match duration.
      var aiBotsCount  = UnityEngine.Random.Range( 2, 4 );
      var allPlayersCount = ffaDef.localSlots.Count + aiBotsCount;
      var pseudoDef = new ZGpConfig.PseudonetworkDefs();
      pseudoDef.aiBotsCount = aiBotsCount;
      gpConfig.mediumType = ZMediumType.PseudoNetwork;
      gpConfig.mediumDef  = pseudoDef;
      ffaDef.matchDuration= ZConst.GetMatchDurationForPlayersCount( allPlayersCount );

      owner.SwitchStage( this, ZDirWay.Forward );
      
    } else {
      if ( context.coErrorAlert != null ) {
        yield return StartCoroutine( context.coErrorAlert );
      }
      owner.SwitchStage( this, ZDirWay.Backward );
    }
  }

  /// <summary>
  /// Photon jobs go through ResourceBeginPhotonJob so they are tracked for DoCancel; other jobs are
  /// just begun. The loop has no cancel check and waits until the job is fetched.
  /// </summary>
  private IEnumerator CoBeginAndWaitJob( ZIJob job ) {
    if ( job is ZIPhotonJob ) {
      ResourceBeginPhotonJob( job as ZIPhotonJob );
    } else {
      job.Begin();
    }
    while ( ! job.isFetched ) {
      yield return null;
    }
  }

  /// <summary>
  /// Ends a pending job early with the given answer code. If that produces a restoring job, a
  /// canceling activity is shown until the restoring job completes. A job that is already fetched
  /// is left untouched.
  /// </summary>
  private IEnumerator CoTryForceFetchAndRestore( ZIPhotonJob photonJob, ZPhotonAnsCode forceFetchAnsCode ) {
    ZIJob restoringJob = null;
    if ( ! photonJob.isFetched ) {
      photonJob.ForceFetch( forceFetchAnsCode, ref restoringJob );
    }
    if ( restoringJob != null ) {
      ResourceRetainActivity( this, ZLocUtility.String( "activity_view_message_match_make_canceling" ), null, null );
      restoringJob.Begin();
      while ( ! restoringJob.isFetched ) {
        yield return null;
      }
      ResourceReleaseActivity( this );
    }
  }

  /// <summary>
  /// Yields one frame first. The current activity view is stashed while the OK alert is shown and
  /// restored once the alert is dismissed.
  /// </summary>
  private IEnumerator CoShowSimpleAlert( ZGDfiLocalizedString title, ZGDfiLocalizedString message ) {
    yield return null;

    ZActivityUtility.StashActivity();
    var jobShowAlert = new ZGDfiJobShowAlert( title, message, -1, true, ZLocUtility.String( "menu_btn_ok" ) );
    yield return StartCoroutine( CoBeginAndWaitJob( jobShowAlert ) );
    ZActivityUtility.UnstashActivity();
  }

  private IEnumerator CoCheckInternet( Context context ) {
    ZJobCheckInternet job = new ZJobCheckInternet();
    yield return StartCoroutine( CoBeginAndWaitJob( job ) );

    if ( ! job.isSuccessful ) {
      context.Fail( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_sorry" ), ZLocUtility.String( "alert_view_message_check_connection" ) ) );
    }
  }

  /// <summary>
  /// Polls until the version check is fetched without looking at cancellation. A failure stores the
  /// version alert, which can open the app URL.
  /// </summary>
  private IEnumerator CoCheckAppVersion( Context context ) {
    ZGDfiMenuJobCheckAppVersion   jobCheckAppVersion = new ZGDfiMenuJobCheckAppVersion();

    jobCheckAppVersion.Begin();
    while ( ! jobCheckAppVersion.isFetched ) {
      yield return null;
    }

    if ( ! jobCheckAppVersion.isSuccessful ) {
      context.Fail( CoShowAlertAppVersionError() );
    }
  }

  /// <summary>
  /// Starts from a default of 0.8, so the roll still has a value when no client or stored setting
  /// is available. A missing shared anonymous client is replaced by a guest connection, which is
  /// cached on the manager for later calls. The App/settings database object can override the
  /// factor, and the result is clamped to the range 0 to 1.
  /// </summary>
  private IEnumerator CoFetchForcePseudoNetworkFactor( Context context  ) {
    context.forcePseudoNetworkFactor= 0.8f;

    PlayerIOClient.Client playerIoClient = ZScriptEgoist< ZGDfiPlayerIoManager >.sharedInstance.anonymousClient;

    if ( playerIoClient == null ) {
      var jobConnect = new ZPlayerIoJobGuestConnect( ZConst.playerIoGuestConnectionSecret );
      yield return StartCoroutine( CoBeginAndWaitJob( jobConnect ) );
      if ( jobConnect.isSuccessful ) {
        playerIoClient = jobConnect.ans.client;
        ZScriptEgoist< ZGDfiPlayerIoManager >.sharedInstance.anonymousClient = jobConnect.ans.client;
      }
    }


    if( playerIoClient != null ) {
      var jobLoad = new ZPlayerIoJobDbLoad( playerIoClient, "App", "settings" );
      yield return StartCoroutine( CoBeginAndWaitJob( jobLoad ) );

      var dbObject = jobLoad.ans.dbObject;
      if ( jobLoad.isSuccessful && dbObject != null && dbObject.Contains( "matchForcePseudoNetworkFactor" ) ) {
        context.forcePseudoNetworkFactor = dbObject.GetFloat( "matchForcePseudoNetworkFactor" );
      }
    }

    context.forcePseudoNetworkFactor = Mathf.Clamp( context.forcePseudoNetworkFactor.Value, 0, 1 );
  }

  private IEnumerator CoShowAlertAppVersionError() {
    yield return null;
    var jobShowAlert = new ZGDfiJobShowAlert( ZLocUtility.String( "alert_view_title_app_versions" ), ZLocUtility.String( "alert_view_message_app_download_request" ), 1, true, ZLocUtility.String( "menu_btn_ok" ) );
    jobShowAlert.Begin();
    while ( ! jobShowAlert.isFetched ) {
      yield return null;
    }
    // The URL opens only when the alert finishes successfully; any other outcome skips it.
    if ( jobShowAlert.isSuccessful ) {
      Application.OpenURL( ZGDfiMenuUtility.GetAppUrl() );
    }
  }

  /// <summary>
  /// Waits for the shared Photon manager to release its state lock. A cancel breaks the wait early
  /// without failing the context, and the caller's isSuccessful check then sees the cancel.
  /// </summary>
  private IEnumerator CoWaitPhotonStateUnlock( Context context ) {
    while ( ZScriptEgoist< JalriNorPhotonManager >.sharedInstance.isPhotonStateLocked ) {
      if ( context.isCancelled ) {
        break;
      }

      yield return null;
    }
  }

  /// <summary>
  /// Starts the matchmaking job as a tracked resource and polls until it is fetched or cancelled.
  /// On success the room name, client numbers and local number are copied into the context. The
  /// NoFreePlayers answer gets its own alert; any other failure uses the caller's default message.
  /// </summary>
  private IEnumerator CoMatchMake( Context context, ZPhotonJob< ZPhotonExAnsMatchMake > jobMatchMake, ZGDfiLocalizedString defaultErrorMessage ) {
    // go online
    ResourceBeginPhotonJob( jobMatchMake );
    while ( ! jobMatchMake.isFetched && ! context.isCancelled ) {
      yield return null;
    }

    if ( context.isCancelled ) {
      yield return StartCoroutine( CoTryForceFetchAndRestore( jobMatchMake, ZPhotonAnsCode.OperationCancelled ) );

    } else if ( jobMatchMake.isSuccessful ) {
      context.roomName      = jobMatchMake.ans.roomName;
      context.roomClientNrs = jobMatchMake.ans.roomClientNrs;
      context.localClientNr = jobMatchMake.ans.localClientNr;

    } else if ( jobMatchMake.ans.code == ZPhotonAnsCode.NoFreePlayers ) {
      context.Fail( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_sorry" ), ZLocUtility.String( "alert_view_message_no_free_players" ) ) );

    } else {
      context.Fail( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_sorry" ), defaultErrorMessage ) );

    }
  }

  /// <summary>
  /// Yields a frame, then selects the room master from the clients matchmaking returned. It needs
  /// localClientNr, so it must run after a successful CoMatchMake. Cancellation force-fetches the
  /// job, and a failure records a cannot-join alert.
  /// </summary>
  private IEnumerator CoMasterSelect( Context context ) {
    yield return null;

    var jobMasterSelect = new SyviLia.Photon.ZPhotonExJobRoomMasterSelect( context.roomClientNrs, context.localClientNr.Value );
    ResourceBeginPhotonJob( jobMasterSelect );
    while ( ! jobMasterSelect.isFetched && ! context.isCancelled ) {
      yield return null;
    }

    if ( context.isCancelled ) {
      yield return StartCoroutine( CoTryForceFetchAndRestore( jobMasterSelect, ZPhotonAnsCode.OperationCancelled ) );

    } else if ( ! jobMasterSelect.isSuccessful ) {
      context.Fail( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_sorry" ), ZLocUtility.String( "alert_view_message_cannot_join_match" ) ) );

    } else {
      context.roomMasterNr  = jobMasterSelect.ans.roomMasterNr;
    }
  }

  /// <summary>
  /// Runs the network confirmation to completion. On rejection it cancels rather than fails,
  /// choosing the current-player message when the local client number is in the rejected list and
  /// the other-player message otherwise.
  /// </summary>
  private IEnumerator CoShowConfirmAlertNetwork( Context context ) {
    var jobConfirmAlert = new SyviLia.Photon.ZPhotonExJobMatchConfirmAlert( context.roomClientNrs, context.localClientNr.Value, context.roomMasterNr.Value );
    yield return StartCoroutine( CoBeginAndWaitJob( jobConfirmAlert ) );

    if ( ! jobConfirmAlert.isSuccessful ) {
      if ( jobConfirmAlert.ans.rejectedClientNrs.Contains( context.localClientNr.Value ) ) { // current player
        context.Cancel( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_match_cancelled" ), ZLocUtility.String( "alert_view_message_match_cancel_current" ) ) );
      } else {                                                                  // other player
        context.Cancel( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_match_cancelled" ), ZLocUtility.String( "alert_view_message_match_cancel_other" ) ) );
      }
    }
  }

  /// <summary>
  /// Shows a yes/no prompt whose message counts down from ten seconds. The loop stops on timeout or
  /// answer, and a prompt still open is then force-fetched. Only a successful answer with button
  /// index 1 (the second label passed, yes) keeps the context as it is; a no, a timeout or a
  /// failure cancels it with an alert.
  /// </summary>
  private IEnumerator CoShowConfirmAlertPseudo( Context context ) {
    const int                   AlertTimeoutSeconds = 10;
    JalriNor.ZTime.TimePoint       jobTimeout = JalriNor.ZTime.CreateTimePointReal( AlertTimeoutSeconds );

    // start and wait alert
    ZActivityUtility.StashActivity();
    var jobShowAlert = new ZGDfiJobShowAlert( ZLocUtility.String( "alert_view_title_game_ready" ), ZLocUtility.StringFormat( "alert_view_message_confirm_game", AlertTimeoutSeconds ), -1, true, ZLocUtility.String( "menu_btn_no" ), ZLocUtility.String( "menu_btn_yes" ) );

    Action        funcOnAlertFetch = () => {
      ZActivityUtility.UnstashActivity();
    };
    ZIJob         jobOnAlertFetch = new ZJobCallFunc( funcOnAlertFetch );

    // Running the unstash as a step after the alert in an unbreakable sequence restores the
    // stashed activity however the alert ends, including after the force-fetch below.
    ZIJob         jobAlertSequence = new ZJobSequenceUnbreakable( jobShowAlert, jobOnAlertFetch );
    jobAlertSequence.Begin();

    // start and wait timer
    var jobTickAlertTimer = new ZGDfiJobTickAlertTimer( jobShowAlert, "alert_view_message_confirm_game", AlertTimeoutSeconds );
    jobTickAlertTimer.Begin();

    // wait alert
    while ( jobTimeout.isInFuture && ! jobShowAlert.isFetched ) {
      yield return null;
    }
    if ( jobShowAlert.isBegun ) {
      jobShowAlert.ForceFetch( false );
    }
    bool  isApplied = false;
    if ( jobShowAlert.isSuccessful ) {
      isApplied = ( jobShowAlert.ans.btnIndex == 1 );
    }
    if ( ! isApplied || ! jobShowAlert.isSuccessful ) {
      context.Cancel( CoShowSimpleAlert( ZLocUtility.String( "alert_view_title_match_cancelled" ), ZLocUtility.String( "alert_view_message_match_cancel_current" ) ) );
    }
  }

  /// <summary>
  /// Records the activity resource so DoCancel can free it even if the scenario coroutine is
  /// stopped before it releases the activity itself.
  /// </summary>
  private void ResourceRetainActivity( object owner, ZGDfiLocalizedString message, Action< ZGDfiActivityView > funcOnCancel, ZGDfiLocalizedString cancelTitle ) {
    NorroRel.ZResource   resource = ZActivityUtility.RetainActivity( owner, message, funcOnCancel, cancelTitle );
    _resources.Add( resource );
  }

  private void ResourceReleaseActivity( object owner ) {
    ZActivityUtility.ReleaseActivity( this );
  }

  /// <summary>
  /// The resource is registered before Begin with OperationCancelled as its cancel code, so a job
  /// stopped by DoCancel ends with that code.
  /// </summary>
  private void ResourceBeginPhotonJob( ZIPhotonJob photonJob ) {
    NorroRel.ZResource   resource = new NorroRel.ZResourcePhotonJob( photonJob, ZPhotonAnsCode.OperationCancelled );
    _resources.Add( resource );
    photonJob.Begin();
  }
}
