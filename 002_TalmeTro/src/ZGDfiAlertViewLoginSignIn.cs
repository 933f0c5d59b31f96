/*
 * Sign-in popup that collects an email and a password and keeps the next button locked until both
 * hold text. A click with tag 1 checks the email and starts a fiber that hides the view and checks
 * the connection. The fiber then connects with the credentials, checks whether this device may
 * sign in, and asks the user when the account is in use elsewhere or unavailable. It then signs
 * in, sets the logged-in state and creates the profile before the saved click goes to the base
 * view. BeginProcess and EndProcess wrap these steps for the optional loginDelegate.
 */
#region Using Directives

using PlayerIOClient;
using TalmeTro.PlayerIo;
using UnityEngine;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;
using Logger = UnityEngine.Debug;

#endregion

class ZGDfiAlertViewLoginSignIn : ZGDfiAlertView
{
	/// <summary>
	/// ZGDfiLoginController implements this and toggles its waiting cursor with the Begin and End
	/// calls; HandleClickLogin is called only after a successful sign-in.
	/// </summary>
	public interface ISignInDelegate
	{
		void HandleClickLogin( string login, string password );
		void BeginSingnInProcess();
		void EndSignInProcess();
	}

	public UIInput[] inputArray;
	public ZGDfiLabel message;

	private object _btTag;
	private string _email;
	private string _password;
	private ZGDfiPopupViewBtn.BtnType _btType;
	private ZGDfiButton _btnNext;
	
	public ISignInDelegate loginDelegate;
	
	public bool showAlertViewBg = true;

	protected override void DoStart()
	{
		UnityEngine.Transform tranformNext = transform.Find( "btn_next" );
		_btnNext = tranformNext.GetComponent<ZGDfiButton>();
		_btnNext.isLocked = true;
		
		inputArray[0].onSubmit += OnSubmitEmail;
		inputArray[1].onSubmit += OnSubmitPassword;
		
		ZGDfiUiInputChanged ch = inputArray[0].gameObject.GetComponent<ZGDfiUiInputChanged>();
		ch.onInputChanged += OnInputChangedEmail;
		ch = inputArray[1].gameObject.GetComponent<ZGDfiUiInputChanged>();
		ch.onInputChanged += OnInputChangedPassword;
	}

	public string email
	{
		get
		{
			return _email;
		}
	}

	/// <summary>
	/// Unlike the sign-up view, this saves the button type and tag before validation, and
	/// CoSignInUser replays them only after a successful sign-in. Unparsable tags leave idxBtn at 0
	/// and go to the base handler.
	/// </summary>
	protected override void DoOnClick( ZGDfiPopupViewBtn.BtnType buttonType, object buttonTag )
	{
		bool runBase = true;
		
		int idxBtn;
		int.TryParse( buttonTag.ToString(), out idxBtn );
		if ( idxBtn == 1 )
		{
			runBase = false;
			
			_btType = buttonType;
			_btTag = buttonTag;
			
			int idxAtChar = 0;

			if( email != null )
			{
				idxAtChar = email.IndexOf('@');
			}

			if( idxAtChar < 1 )
			{
				message.text = TalmeTro.ZLocUtility.String("alert_view_message_login_email_invalid_address").text;
			}
			else if( email.Substring( idxAtChar ).Equals( "@ou.ya" ) )
			{
				// Reached when the text from '@' onward equals exactly "@ou.ya".
				message.text = TalmeTro.ZLocUtility.String("alert_view_message_login_email_already_registered").text;
			}
			else
			{
				ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber( CoSignInUser, null );
			}
		}
		
		if ( runBase )
		{
			base.DoOnClick( buttonType, buttonTag );
		}
	}

	private System.Collections.IEnumerator CoSignInUser( object context )
	{
		// Hidden while the work runs; shown again at the end unless the click was passed on.
		Hide();
		
		BeginProcess();
		
		bool viewWasDestroyedAndClosed = false;

		ZJobCheckInternet jobCheckInternet = new ZJobCheckInternet();
		jobCheckInternet.Begin();
		
		while( jobCheckInternet.isFetched == false )
		{
			yield return null;
		}
		
		bool isInternetConnected = jobCheckInternet.isSuccessful;
		
		if( isInternetConnected == true )
		{
			// The connect job uses the manager's config appId with the typed credentials; the
			// device check and sign-in below run only if it succeeds.
			string appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
			
			ZPlayerIoJobConnect connectJob = new ZPlayerIoJobConnect( appId, email, _password );
			connectJob.Begin();
			
			while( connectJob.isFetched == false )
			{
				yield return null;
			}
			
			if( connectJob.isSuccessful == true )
			{
				//проверка наличия аккаунта на сервере ии возможн¤ ли входу с текущего девайса
				string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.EmailToPlayerId( email );
				// The login manager maps the email to a player id, and the device check sends that
				// id with the app's unique id.
				TalmeTro.ZJobLoginCheckDevice jobCheckDevice = new TalmeTro.ZJobLoginCheckDevice( playerId, ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId );
				jobCheckDevice.Begin();
				
				while( jobCheckDevice.isFetched == false )
				{
					yield return null;
				}
				
				// Starts from the check's own success flag; the Unavailable and
				// LoggedInOnOtherDevice statuses replace it with the user's answer.
				bool shouldSignIn = jobCheckDevice.ans.isSuccessful;
				
				// Ends the delegate's waiting state before the possible prompt, so the user can
				// answer it; BeginProcess below resumes that state.
				EndProcess();
				
				if( jobCheckDevice.ans.status == TalmeTro.ZJobLoginCheckDevice.Status.Unavailable ||
				  	jobCheckDevice.ans.status == TalmeTro.ZJobLoginCheckDevice.Status.LoggedInOnOtherDevice )
				{
					//запрос пользователю, если аккаунт лочен
					ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert( TalmeTro.ZLocUtility.String("alert_view_title_other_device_logged_in"), TalmeTro.ZLocUtility.String("alert_view_message_login_proceed"), -1, false, TalmeTro.ZLocUtility.String("menu_btn_no"), TalmeTro.ZLocUtility.String("menu_btn_yes") );
					jobShowAlert.Begin();
					
					while( jobShowAlert.isFetched == false )
					{
						yield return null;
					}
					
					// Only button index 1 goes ahead with the sign-in; any other index cancels it.
					if( jobShowAlert.ans.btnIndex == 1 )
					{
						shouldSignIn = true;
					}
					else
					{
						shouldSignIn = false;
					}
				}

				BeginProcess();
				
				if( shouldSignIn == true )
				{
					// Skipped when shouldSignIn is false, which leaves message unchanged and falls
					// through to EndProcess and Show.
					TalmeTro.ZJobLoginSignIn jobLogin = new TalmeTro.ZJobLoginSignIn( email, _password, ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId );
					jobLogin.Begin();

					while ( jobLogin.isFetched == false )
					{
					    yield return null;
					}

					if( jobLogin.isSuccessful == false )
					{
						//конец регистрации
					    message.text = jobLogin.ans.description;
					}
					else
					{
						//проверка профайла
					    ZSection profile = jobLogin.ans.profileCore;
						
					    // Without a stored profile core, a template is used, with its name derived
					    // from the email as in sign-up.
					    if( profile == null )
					    {
					        profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile( "default_profile_core" );
					        profile.SetupValue<string>( ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.ParseLoginEmail( email ), "name" );
					    }

					    //установка состояния залогиненного пользователя    
					    ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedIn, email, _password );
					    //инициализация профайла    
					    yield return ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber( ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.CoCreateProfile, profile );
						
					    //отрапортывание делегату метода(в текущем коде не используетс¤)
					    if( loginDelegate != null )
					    {
					        // Runs after the login state is set to LoggedIn and the
					        // profile-creation fiber has been started through the schedule
					        // manager.
					        loginDelegate.HandleClickLogin( email, _password );
					    }
						
					    // Replays the click saved in DoOnClick only now, after login and profile
					    // set-up.
					    base.DoOnClick( _btType, _btTag );
						
						viewWasDestroyedAndClosed = true;
					}
				}
			}
			else
			{
				// A failed connection shows the connect job's description.
				message.text = connectJob.ans.description;
			}
		}
		else
		{
			message.text = TalmeTro.ZLocUtility.String("alert_view_message_error_internet_connection" ).text;
		}
		
		EndProcess();
		
		if( viewWasDestroyedAndClosed == false )
		{
			Show();
		}
	}

	/// <summary>
	/// True while either input is null or empty.
	/// </summary>
	private bool ShouldLockBtn()
	{
		bool result = false;

		foreach( UIInput input in inputArray )
		{
			if( string.IsNullOrEmpty( input.text ) == true )
			{
				result = true;
				break;
			}
		}

		return result;
	}

	private void OnSubmitEmail( string email )
	{
		_email = ZGDfiMenuTools.GetEmailFormatted( email );
		_btnNext.isLocked = ShouldLockBtn();
	}

	private void OnSubmitPassword( string password )
	{
		_password = password;
		_btnNext.isLocked = ShouldLockBtn();
	}

	private void OnInputChangedEmail( UIInput input )
	{
		_email = ZGDfiMenuTools.GetEmailFormatted( input.text );
		_btnNext.isLocked = ShouldLockBtn();
	}

	private void OnInputChangedPassword( UIInput input )
	{
		_password = input.text;
		_btnNext.isLocked = ShouldLockBtn();
	}

	/// <summary>
	/// The delegate is optional; without one these calls do nothing.
	/// </summary>
	private void BeginProcess()
	{
		if( loginDelegate != null )
		{
			loginDelegate.BeginSingnInProcess();
		}
	}

	private void EndProcess()
	{
		if( loginDelegate != null )
		{
			loginDelegate.EndSignInProcess();
		}
	}
}
