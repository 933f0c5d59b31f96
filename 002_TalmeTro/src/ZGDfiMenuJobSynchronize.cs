/// <summary>
/// Saves the profile and, for logged-in players, pushes it to the server. Guests finish
/// successfully at once. Otherwise CoSyncronize checks the device and, when another device holds
/// the login, asks the user how to resolve it through a coroutine that reports back in a Context.
/// It then runs a chain of jobs: register the client, save the serialized profile, update player
/// info, save mission progress, and save league progress. Each job starts only if the previous one
/// succeeded, and the final success is stored in lastSyncResult and fetched.
/// </summary>
internal class ZGDfiMenuJobSynchronize : JalriNor.ZJob<JalriNor.ZAnsSimple>
{
  /// <summary>
  /// Both constants are 0, the first button of their alerts: logout in one, use-remote in the
  /// other.
  /// </summary>
  private const int btnIndexNonOuyaLogout  = 0;
  private const int btnIndexOuyaUseRemote  = 0;

  /// <summary>
  /// When true, an activity indicator is held for the whole coroutine.
  /// </summary>
  private readonly bool _showActivity;

  public ZGDfiMenuJobSynchronize(bool showActivity = true)
  {
    _showActivity = showActivity;
  }

  protected override void DoBegin()
  {
    JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
    
    if (JalriNor.Skeleton.ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest)
    {
      Fetch(new JalriNor.ZAnsSimple(true));
      return;
    }
    
    JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoSyncronize());
  }

  private System.Collections.IEnumerator CoSyncronize()
  {
  	// The device check's isSuccessful result is compared against this to decide whether to
  	// synchronize.
  	bool expected = true;
    bool isSuccess = false;
    TryRetainActivity();

    ZGDfiMenuJobCheckDevice jobCheckDevice = new ZGDfiMenuJobCheckDevice();
    yield return BeginAndWaitJob(jobCheckDevice);

    bool shouldSynchronize;
    if (jobCheckDevice.ans.status == TalmeTro.ZJobLoginCheckDevice.Status.LoggedInOnOtherDevice)
    {
      Context context = new Context();
      if (ZGDfiDeviceManager.sharedInstance.IsOuya())
      {
        yield return StartCoroutine(CoResolveDeviceOuya(context));
      }
      else
      {
        yield return StartCoroutine(CoResolveDeviceNonOuya(context));
      }

      // After logout, isSuccess is true but shouldSynchronize stays false, so the job reports
      // success without syncing. After use-remote, both stay false.
      shouldSynchronize   = context.shouldSynchronize;
      isSuccess           = context.isSuccess;
    }
    else
      shouldSynchronize = jobCheckDevice.ans.isSuccessful == expected;

    if (shouldSynchronize)
    {
      TalmeTro.ZJobEnsureRegisteredClient jobEnsureClient =
        new TalmeTro.ZJobEnsureRegisteredClient();
      yield return BeginAndWaitJob(jobEnsureClient);

      if (jobEnsureClient.isSuccessful)
      {
        PlayerIOClient.Client client =
          jobEnsureClient.ans.registeredClient;
        // The core section is serialized and saved under the "profile" key as a string.
        string profileData = ZGDfiProfileManager.sharedInstance.curProfile.coreSection.Serialize();
        
        TalmeTro.PlayerIo.ZPlayerIoJobClientDataRequest.RequestData requestData =
          new TalmeTro.PlayerIo.ZPlayerIoJobClientDataRequest.RequestData(
            client,
            "profile",
            typeof(string),
            profileData,
            TalmeTro.PlayerIo.ZPlayerIoJobClientDataRequest.OperationType.save);
        TalmeTro.PlayerIo.ZPlayerIoJobClientDataRequest jobRequestClientData =
          new TalmeTro.PlayerIo.ZPlayerIoJobClientDataRequest(requestData);
        yield return BeginAndWaitJob(jobRequestClientData);

        if (jobRequestClientData.isSuccessful)
        {
          // The profile is saved locally again once the remote save has succeeded.
          ZGDfiProfileManager.sharedInstance.Save();
          
          string playerEmail        = ZGDfiLoginManager.sharedInstance.email;
          string playerName         = ZGDfiProfileManager.sharedInstance.curProfile.coreSection
            .GetValue<string>("name");
          int playerRating          = ZGDfiProfileManager.sharedInstance.curProfile.coreSection
            .GetValue<int>("rating");

          string playerId           = ZGDfiLoginManager.sharedInstance.playerId;
          TalmeTro.PlayerIo.ZPlayerInfo playerInfo =
            new TalmeTro.PlayerIo.ZPlayerInfo(playerName, playerEmail, playerRating);
          TalmeTro.PlayerIo.ZJobPlayerInfoUpdate jobUpdateInfo =
            new TalmeTro.PlayerIo.ZJobPlayerInfoUpdate(client, playerId, playerInfo);
          yield return BeginAndWaitJob(jobUpdateInfo);

          if (jobUpdateInfo.isSuccessful)
          {
            TalmeTro.ZJobMissionSaveDbObject jobMissionSaveProgress =
              new TalmeTro.ZJobMissionSaveDbObject();
            yield return BeginAndWaitJob(jobMissionSaveProgress);
            if (jobMissionSaveProgress.isSuccessful)
            {
              TalmeTro.ZJobLeagueSaveDbObject jobLeagueSaveProgress =
                new TalmeTro.ZJobLeagueSaveDbObject();
              yield return BeginAndWaitJob(jobLeagueSaveProgress);
              
              // Only this last save decides success, since reaching it already required every
              // earlier job to succeed.
              isSuccess = jobLeagueSaveProgress.isSuccessful;
            }
          }
        }
      }

    }

    // The activity is released on every path through the coroutine, before the result is fetched.
    TryReleaseActivity();

    ZGDfiAppVariablesManager.sharedInstance.lastSyncResult = isSuccess;
    Fetch(new JalriNor.ZAnsSimple(isSuccess));
  }

  private void TryRetainActivity()
  {
    if (_showActivity)
      TalmeTro.ZActivityUtility.RetainActivity(
        this,
        TalmeTro.ZLocUtility.String("activity_view_message_profile_synchronize_progress"));
  }

  private void TryReleaseActivity()
  {
    if (_showActivity)
      TalmeTro.ZActivityUtility.ReleaseActivity(this);
  }

  /// <summary>
  /// Logout clears the masters, login and profile, then waits for the login screen. Keep-local
  /// saves this device's id, and syncing proceeds only if that save succeeds.
  /// </summary>
  private System.Collections.IEnumerator CoResolveDeviceNonOuya(Context context)
  {
    ZGDfiJobShowAlert jobShowAlert =
      new ZGDfiJobShowAlert(
        TalmeTro.ZLocUtility.String("alert_view_title_other_device_logged_in"),
        TalmeTro.ZLocUtility.String("alert_view_message_sync_login_proceed"),
        -1,
        true,
        new ZGDfiLocalizedString[]
        {
          TalmeTro.ZLocUtility.String("menu_btn_logout"),
          TalmeTro.ZLocUtility.String("menu_btn_keep_local")
        });
    yield return BeginAndWaitJob(jobShowAlert);

    if (jobShowAlert.ans.btnIndex == btnIndexNonOuyaLogout)
    {
      ZGDfiMenuTools.TryCleanUpMasters();
      ZGDfiLoginManager.sharedInstance.LogOut();
      ZGDfiProfileManager.sharedInstance.DestroyProfile();
      yield return BeginAndWaitJob(ZGDfiSceneManager.sharedInstance.RequestMenuLoginScreen());

      context.isSuccess = true;
    }
    else
    {
      TalmeTro.ZJobLoginSaveDeviceId jobLoginSaveDeviceId =
        new TalmeTro.ZJobLoginSaveDeviceId(ZGDfiAppVariablesManager.sharedInstance.appUniqueId);
      yield return BeginAndWaitJob(jobLoginSaveDeviceId);
      context.shouldSynchronize = jobLoginSaveDeviceId.ans.isSuccessful;
    }
  }
  
  private System.Collections.IEnumerator CoResolveDeviceOuya(Context context)
  {
    ZGDfiJobShowAlert jobShowAlert =
      new ZGDfiJobShowAlert(
        TalmeTro.ZLocUtility.String("alert_view_title_other_device_logged_in"),
        TalmeTro.ZLocUtility.String("alert_view_message_sync_login_proceed"),
        -1,
        true,
        new ZGDfiLocalizedString[]
        {
          TalmeTro.ZLocUtility.String("menu_btn_use_remote"),
          TalmeTro.ZLocUtility.String("menu_btn_keep_local")
        });
    yield return BeginAndWaitJob(jobShowAlert);

    if (jobShowAlert.ans.btnIndex == btnIndexOuyaUseRemote)
    {
      string email    = ZGDfiLoginManager.sharedInstance.email;
      string password = ZGDfiLoginManager.sharedInstance.password;

      ZGDfiMenuTools.TryCleanUpMasters();

      // The relogin job is begun without waiting, so this coroutine ends right away with both
      // Context flags false.
      ZGDfiSceneManager.sharedInstance.RequestReloginMainMenu(email, password).Begin();
    }
    else
    {
      TalmeTro.ZJobLoginSaveDeviceId jobLoginSaveDeviceId =
        new TalmeTro.ZJobLoginSaveDeviceId(ZGDfiAppVariablesManager.sharedInstance.appUniqueId);
      yield return BeginAndWaitJob(jobLoginSaveDeviceId);
      context.shouldSynchronize = jobLoginSaveDeviceId.ans.isSuccessful;
    }
  }

  /// <summary>
  /// Carries results out of the resolve coroutines, because C# iterators cannot take ref or out
  /// parameters.
  /// </summary>
  private class Context
  {
    public bool isSuccess;
    public bool shouldSynchronize;
  }
}
