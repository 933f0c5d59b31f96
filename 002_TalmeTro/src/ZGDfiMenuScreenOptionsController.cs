/*
 * Drives the options screen. On show it fills the item labels from sound, app-variable, login and
 * Facebook state; on each click it either toggles a setting in place or starts a coroutine that
 * begins a job, polls it every frame until it is fetched, then refreshes the affected label.
 * Logout takes two routes: guests get a warning alert, while registered players first go through a
 * device check and profile synchronization. Any logout is carried out by PerformLogout. A Facebook
 * state handler, subscribed in DoStart and removed in DoOnDestroy, keeps the Facebook label
 * current while the screen is shown.
 */
using System.Collections;
using UnityEngine;
using FF.Utility;

class ZGDfiMenuScreenOptionsController : ZGDfiMenuScreenBaseController, ZGDfiIButtonDelegate<ZGDfiMenuScreenOptionsBtn.BtnType>
{
    [SerializeField] private ZGDfiMenuScreenOptionsItem _itemSound;
    [SerializeField] private ZGDfiMenuScreenOptionsItem _itemMusic;
    [SerializeField] private ZGDfiMenuScreenOptionsItem _itemServer;
    [SerializeField] private ZGDfiMenuScreenOptionsItem _itemControls;
    [SerializeField] private ZGDfiMenuScreenOptionsItem _itemYourAccount;
    [SerializeField] private ZGDfiMenuScreenOptionsItem _itemChangeAccount;
    [SerializeField] private ZGDfiMenuScreenOptionsItem _itemPurchases;
    [SerializeField] private ZGDfiMenuScreenOptionsItem _itemFacebook;
	
	/// <summary>
	/// Indices compared with an alert's answered button; both alerts below pass the No or Cancel
	/// label before the Yes or OK label.
	/// </summary>
	private const int btnIndexLeaveSceneNo = 0;
	private const int btnIndexLeaveSceneYes = 1;

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.Options; }
    }

    protected override void DoStart()
    {
		// Subscribed once at start; the matching removal is in DoOnDestroy.
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiFacebookManager>.sharedInstance.eventFacebookStateChanged += OnFacebookStateChanged;
    }

    protected override void DoOnDestroy()
    {
		// Unsubscribes only when a manager instance still exists.
		if (JalriNor.Skeleton.ZScriptEgoist<ZGDfiFacebookManager>.hasInstance)
		{
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiFacebookManager>.sharedInstance.eventFacebookStateChanged -= OnFacebookStateChanged;
		}
    }

    protected override void DoShow(object context = null)
    {
        // Labels reflect the current state, so a muted sound reads off and an unmuted one reads
        // on.
        _itemSound.label.SetLocalizedText(TalmeTro.ZLocUtility.String(JalriNor.Skeleton.ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute ? "menu_btn_off" : "menu_btn_on"));
        _itemMusic.label.SetLocalizedText(TalmeTro.ZLocUtility.String(JalriNor.Skeleton.ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute ? "menu_btn_off" : "menu_btn_on"));
        _itemServer.label.SetLocalizedText(JalriNor.Skeleton.ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer.ToLocString());

        // The controls choice is offered on mobile devices and in the editor; on other devices the
        // item is hidden.
        if (JalriNor.Skeleton.ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsMobile() || Application.isEditor)
        {
            _itemControls.label.SetLocalizedText(TalmeTro.ZLocUtility.String(JalriNor.Skeleton.ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isButtonsControls ? "menu_btn_control_buttons" : "menu_btn_control_gesture"));
        }
        else
        {
            _itemControls.gameObject.SetActive(false);
        }

        // Account and Facebook labels go through the same helpers that the coroutines call after
        // their jobs finish.
        UpdateBtnSignUp();
        UpdateBtnFacebook();
    }

    /// <summary>
    /// After the server-select alert job finishes, the last server is read again so the label shows
    /// whatever was chosen.
    /// </summary>
    private IEnumerator CoServerSelect()
    {
        ZGDfiMenuJobShowAlertServerSelect job = new ZGDfiMenuJobShowAlertServerSelect();
        job.Begin();
        // Polls once per frame with no timeout, so the coroutine lives until the job is fetched.
        while (!job.isFetched) { yield return null; }

        _itemServer.label.SetLocalizedText(JalriNor.Skeleton.ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer.ToLocString());
    }

    private IEnumerator CoRegister()
    {
        ZGDfiMenuJobRegister jobRegister = new ZGDfiMenuJobRegister();
        jobRegister.Begin();
        while (!jobRegister.isFetched) { yield return null; }

        // Refreshed because the account button's lock depends on whether the player is still a
        // guest.
        UpdateBtnSignUp();
    }

	/// <summary>
	/// Only waits for the restore job; no label is refreshed afterwards.
	/// </summary>
	private IEnumerator CoRestorePurchase()
	{
        ZJobPurchaseRestore quPurchaseRestore = new ZJobPurchaseRestore(TalmeTro.ZLocUtility.String("activity_view_message_purchase_restore_progress"));
		quPurchaseRestore.Begin();

		while (!quPurchaseRestore.isFetched) { yield return null; }
	}

    private IEnumerator CoFaceboolLogin()
    {
        ZGDfiMenuJobFbLogin jobFbLogin = new ZGDfiMenuJobFbLogin();
        jobFbLogin.Begin();
        while (!jobFbLogin.isFetched) { yield return null; }

        UpdateBtnFacebook();
    }

    private IEnumerator CoFaceboolLogout()
    {
        ZGDfiMenuJobFbLogout jobFbLogout = new ZGDfiMenuJobFbLogout();
        jobFbLogout.Begin();
        while (!jobFbLogout.isFetched) { yield return null; }

        UpdateBtnFacebook();
    }

	private IEnumerator CoGuestLogout()
	{
		// Guests skip the device check and synchronization and only see a warning; any answer
		// other than index 1 leaves the player logged in.
		ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_warning"), 
															   TalmeTro.ZLocUtility.String("alert_view_message_progress_will_be_lost"),
															   -1,
															   true,
															   TalmeTro.ZLocUtility.String("menu_btn_cancel"),
															   TalmeTro.ZLocUtility.String("menu_btn_ok"));

		jobShowAlert.Begin();
		while (!jobShowAlert.isFetched) { yield return null; }

		int _ansBtnIndex = jobShowAlert.ans.btnIndex;
		
		switch (_ansBtnIndex)
		{   
        case btnIndexLeaveSceneYes:
            PerformLogout();
            break;
		}
	}

	/// <summary>
	/// The device check runs first and the synchronize job only runs if it succeeds; if either
	/// fails, the player is asked whether to log out without saving. The activity indicator stays
	/// retained across every step and is released at the end, whichever branch ran.
	/// </summary>
	private IEnumerator CoLeaveScene()
	{
		bool shouldProposeLogoutWithoutSaving = false;

		TalmeTro.ZActivityUtility.RetainActivity(this, TalmeTro.ZLocUtility.String("activity_view_message_profile_synchronize_progress"));
		ZGDfiMenuJobCheckDevice jobCheckDevice = new ZGDfiMenuJobCheckDevice();

		jobCheckDevice.Begin();
		while (!jobCheckDevice.isFetched) { yield return null; }

		if (jobCheckDevice.isSuccessful)
		{
			ZGDfiMenuJobSynchronize jobSynchronize = new ZGDfiMenuJobSynchronize(true);
			
			jobSynchronize.Begin();
			while (!jobSynchronize.isFetched) { yield return null; }

			if (jobSynchronize.ans.isSuccessful)
			{   //? Perform Logout
				// On this route logout happens right away only after a successful synchronization.
				PerformLogout();
			}
			else
			{
				shouldProposeLogoutWithoutSaving = true;
			}
		}
		else
		{
			shouldProposeLogoutWithoutSaving = true;
		}

		if (shouldProposeLogoutWithoutSaving)
		{
			ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_warning"), 
            														TalmeTro.ZLocUtility.String("alert_view_message_logout_profile_sync_failed"),
            														-1,
            														true,
            														TalmeTro.ZLocUtility.String("menu_btn_no"), 
            														TalmeTro.ZLocUtility.String("menu_btn_yes"));

			jobShowAlert.Begin();
			while (!jobShowAlert.isFetched) { yield return null; }

			// Only index 1 logs out; index 0 and any other index fall through to releasing the
			// activity.
			switch (jobShowAlert.ans.btnIndex)
			{
				case btnIndexLeaveSceneYes:
					PerformLogout();
					break;
					
				case btnIndexLeaveSceneNo:
					break;
			}
		}

		TalmeTro.ZActivityUtility.ReleaseActivity(this);
	}

	/// <summary>
	/// Runs in this order: the profile is destroyed, the login manager logs out, then the login
	/// screen request job is started and not waited on.
	/// </summary>
	private static void PerformLogout()
	{
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.DestroyProfile();
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogOut();
		
		JalriNor.ZIJob job = JalriNor.Skeleton.ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestMenuLoginScreen();
		job.Begin();
	}

    /// <summary>
    /// Locks the account button for registered players and unlocks it for guests.
    /// </summary>
    private void UpdateBtnSignUp()
    {
        bool isNotGuest = !JalriNor.Skeleton.ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest;
        _itemYourAccount.button.isLocked = isNotGuest;
    }

    private void UpdateBtnFacebook()
    {
        // When IsOuya reports true the Facebook item is hidden; otherwise the label offers logout
        // while connected and login while not.
        if (JalriNor.Skeleton.ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya())
        {
            _itemFacebook.gameObject.SetActive(false);
        }
        else
        {
			_itemFacebook.label.SetLocalizedText(TalmeTro.ZLocUtility.String(JalriNor.Skeleton.ZScriptEgoist<ZGDfiFacebookManager>.sharedInstance.isConnected ? "menu_btn_facebook_logout" : "menu_btn_facebook_login"));
        }
    }

    private void OnFacebookStateChanged(TalmeTro.Facebook.ZFacebookState newState)
    {
        // Skipped while hidden; DoShow refreshes the Facebook label on the next show anyway.
        if (isShown)
        {
            UpdateBtnFacebook();
        }
    }

    #region ZGDfiIButtonDelegate<ZGDfiMenuScreenOptionsBtn.BtnType> members
    public void OnClick(ZGDfiMenuScreenOptionsBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuScreenOptionsBtn.BtnType.Sound:
                {
					// isMute holds the flipped value, which is written back and then used for the
					// label; music below works the same way.
					bool isMute = !JalriNor.Skeleton.ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute;
                    JalriNor.Skeleton.ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute = isMute;
                    _itemSound.label.SetLocalizedText(TalmeTro.ZLocUtility.String(isMute ? "menu_btn_off" : "menu_btn_on"));
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.Music:
                {
                    bool isMute = !JalriNor.Skeleton.ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute;
                    JalriNor.Skeleton.ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute = isMute;
                    _itemMusic.label.SetLocalizedText(TalmeTro.ZLocUtility.String(isMute ? "menu_btn_off" : "menu_btn_on"));
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.ServerSelect:
                {
                    StartCoroutine(CoServerSelect());
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.Controls:
                {
                    // Besides flipping the flag and label, this keeps the controlButtons
                    // localization variant in step: added when buttons are chosen, removed for
                    // gestures.
                    bool oldIsControlText = JalriNor.Skeleton.ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isButtonsControls;
                    bool newIsControlText = !oldIsControlText;
                    JalriNor.Skeleton.ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isButtonsControls = newIsControlText;
                    _itemControls.label.SetLocalizedText(TalmeTro.ZLocUtility.String(newIsControlText ? "menu_btn_control_buttons" : "menu_btn_control_gesture"));
                    if (newIsControlText)
                    {
                        JalriNor.Skeleton.ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.AddVariant(TalmeTro.ZLocVariantKey.controlButtons);
                    }
                    else
                    {
                        JalriNor.Skeleton.ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.RemoveVariant(TalmeTro.ZLocVariantKey.controlButtons);
                    }
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.AccountCreate:
                {
                    StartCoroutine(CoRegister());
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.AccountLogout:
				{
					// Registered players go through the synchronize-then-logout route; guests go
					// through the warning route.
					if (!JalriNor.Skeleton.ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest)
					{
						StartCoroutine(CoLeaveScene());
					}
					else
					{
						StartCoroutine(CoGuestLogout());
					}
				}
                break;

			case ZGDfiMenuScreenOptionsBtn.BtnType.RestorePurchase:
				{
					StartCoroutine(CoRestorePurchase());
				}
				break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.Facebook:
                {
					// Picks logout or login from the current connection state; each coroutine
					// refreshes the label when its job finishes.
					if (JalriNor.Skeleton.ZScriptEgoist<ZGDfiFacebookManager>.sharedInstance.isConnected)
                    {
                        StartCoroutine(CoFaceboolLogout());
                    }
                    else
                    {
                        StartCoroutine(CoFaceboolLogin());
                    }
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.Credits:
                {
                    menuController.NavigateStrong(JalriNor.Model.ZDirWay.Forward, ZGDfiMenuScreenType.Credits);
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.MoveList:
                {
                    menuController.NavigateStrong(JalriNor.Model.ZDirWay.Forward, ZGDfiMenuScreenType.MoveCommand);
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.Tutorial:
                {
					// Any existing match master is cancelled before the tutorial script starts.
					if (ZGDfiMatchMaster.isExists())
					{
						ZGDfiMatchMaster.Find().Cancel();
					}

					ZGDfiHiScript script = JalriNor.Skeleton.ZScriptEgoist<ZGDfiHiScriptManager>.sharedInstance.RunScript("ftue_gp");
					// Declared as null first so the lambda can refer to itself and unsubscribe on
					// the first end event, so the root menu is requested once for this script run.
					System.Action<ZGDfiHiScript> funcScriptEnd = null;

					funcScriptEnd = xScript =>
					{
						xScript.eventScriptEnd -= funcScriptEnd;
						JalriNor.ZIJob job = JalriNor.Skeleton.ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestMenuScreen(ZGDfiMenuScreenType.Root);
						job.Begin();
					};

					script.eventScriptEnd += funcScriptEnd;
                }
                break;

            case ZGDfiMenuScreenOptionsBtn.BtnType.Back:
                {
                    menuController.NavigateStrong(JalriNor.Model.ZDirWay.Backward, ZGDfiMenuScreenType.Unknown);
                }
                break;
        }
    }
	
	/// <summary>
	/// Presses are ignored; only clicks act.
	/// </summary>
	public void OnPress(ZGDfiMenuScreenOptionsBtn.BtnType buttonType, bool isPressed) { }
	#endregion
}
