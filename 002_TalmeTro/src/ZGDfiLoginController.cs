/*
 * Runs the login scene. On start it either runs a device-specific login job or, on other devices,
 * shows the menu or logs in at once from stored data. Menu buttons open the sign-up or sign-in
 * popup with this controller as delegate, or log in as a guest. Each successful path ends by
 * creating the profile and requesting the post-login screen. EnableWaitingCursor swaps the main
 * menu and the activity indicator while work is pending.
 */
#region Using Directives

using System.Collections;
using UnityEngine;
using TalmeTro;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;
using Logger = UnityEngine.Debug;

#endregion

class ZGDfiLoginController : MonoBehaviour,
							 ZGDfiAlertViewLoginCreate.ICreateDelegate,
							 ZGDfiAlertViewLoginSignIn.ISignInDelegate,
							 ZGDfiIButtonDelegate<ZGDfiLoginBtn.BtnType>
{	
	private ZGDfiActivityIndicatorView _activitiIndicator;
	
	private string _createDlgPassword;
	private string _createDlgEmail;
	
	private JalriNor.Data.ZSection _createDlgProfile;
	private GameObject _mainMenu;

	private AndroidJavaClass _javaClass;
	private AndroidJavaObject _javaObject;

	/// <summary>
	/// Expects a GameObject named btn_container in the scene and a ZGDfiUiGridCellController on
	/// this object; the indicator starts hidden.
	/// </summary>
	void Start()
	{
		_javaClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		_javaObject = _javaClass.GetStatic<AndroidJavaObject>( "currentActivity" );

		_activitiIndicator = ZGDfiActivityIndicatorView.Create();
		_activitiIndicator.Show( false );
		
		_mainMenu = GameObject.Find("btn_container");

		ZGDfiUiGridCellController controller = GetComponent<ZGDfiUiGridCellController>();
		controller.Init( null );
		
		if( ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya() == true )
		{
			StartCoroutine( StartOuyaLogin() );
		}
		else
		{
			StartMobileLogin();
		}
	}

	private System.Collections.IEnumerator StartOuyaLogin()
	{
		EnableWaitingCursor( true );

		ZGDfiMenuJobLoginOuya jobLoginOuya = new ZGDfiMenuJobLoginOuya( _activitiIndicator );
		jobLoginOuya.Begin();

		while( jobLoginOuya.isFetched == false )
		{
			yield return null;
		}

		// Whatever profile core the job answers with goes to profile creation.
		StartCoroutine( CoCreateProfileAndRequestPostLoginScreen( jobLoginOuya.ans.profileCore ) );
	}
	
	private void StartMobileLogin()
	{
		// Calls the activity's SignInGameService on every device except those where IsAmazon is
		// true.
		if( ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsAmazon() == false )
		{
			_javaObject.Call( "SignInGameService" );
		}

		// When the login screen should show, the menu stays visible for a button press; otherwise
		// login goes on without user input.
		if( ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.shouldShowLoginScreen == true )
		{
			EnableWaitingCursor( false );
		}
		else
		{
			EnableWaitingCursor( true );

			JalriNor.Data.ZSection profileCore = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.TryReadExistingProfileCore();
			string password = null;
			string email = null;
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.GetCredentials(out email, out password );
			
			// A missing profile, email or password falls back to guest state. A stored profile is
			// still reused, and only a missing one is replaced by the template.
			if( profileCore == null || string.IsNullOrEmpty( password ) == true || string.IsNullOrEmpty( email ) == true )
			{
				if( profileCore == null )
				{
					profileCore = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile( "default_profile_core" );
				}

				ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedInGuest, null, null );
			}
			else
			{
				// Credentials and profile all exist, so the stored account is logged in.
				ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedIn, email, password );
			}

			StartCoroutine( CoCreateProfileAndRequestPostLoginScreen( profileCore ) );
		}

	}

	private void MainDlgProc( ZGDfiLoginBtn.BtnType btn )
	{
		switch( btn )
		{ 
		case ZGDfiLoginBtn.BtnType.SignUp:
			// The popup reports button clicks to CreateDlgProc and account events through
			// createDelegate; the false showAlertViewBg is passed to the activity job in the
			// popup's fiber.
			ZGDfiAlertView loginAlert =  ZGDfiAlertView.CreateAndShowLoginPopupUserCreate( CreateDlgProc, false );
			ZGDfiAlertViewLoginCreate createLoginAlert = loginAlert.GetComponent<ZGDfiAlertViewLoginCreate>();
			createLoginAlert.createDelegate = this;
			createLoginAlert.showAlertViewBg = false;
			break;
		case ZGDfiLoginBtn.BtnType.SignIn:
			ZGDfiAlertView loginAlertSignIn =  ZGDfiAlertView.CreateAndShowLoginPopupUserLogin( LoginDlgProc, false );
			ZGDfiAlertViewLoginSignIn signInAlert = loginAlertSignIn.GetComponent<ZGDfiAlertViewLoginSignIn>();
			signInAlert.loginDelegate = this;
			signInAlert.showAlertViewBg = false;
			break;
		case ZGDfiLoginBtn.BtnType.Guest:
			EnableWaitingCursor( true );
			// LoginAsGuest also sets the waiting cursor itself, and with a null argument it loads
			// the template profile.
			LoginAsGuest( null );
			break;
		}
	}
	
	private void LoginDlgProc( ZGDfiAlertView alertView, int buttonIndex )
	{
		switch( buttonIndex )  
		{  
		// Indices 0 and 2 bring back the menu. Index 1 follows a completed sign-in, where the
		// popup has already logged in and created the profile, so only the screen request is left.
		case 0:
		case 2:
			EnableWaitingCursor( false );
			break;
		case 1:
			StartCoroutine( CoRequestPostLoginScreen() );
			break;
		default:  
			break;  
		} 
	}
	
	private void CreateDlgProc( ZGDfiAlertView alertView, int buttonIndex )
	{
		switch( buttonIndex )  
		{  
		// Index 1 relies on HandleClickCreate having stored the profile and credentials, which the
		// sign-up popup does before it passes its click on.
		case 0:
		case 2:
			EnableWaitingCursor( false );
			break;
		case 1:
			ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedIn, _createDlgEmail, _createDlgPassword );
			StartCoroutine( CoCreateProfileAndRequestPostLoginScreen( _createDlgProfile ) );
			break;
		default:  
			break;  
		} 
	}
	
	private void LoginAsGuest( ZSection existing )
	{
		EnableWaitingCursor( true );
		
		ZSection profile = existing;

		if (profile == null)
		{
			profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile( "default_profile_core" );
		}
		
		ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedInGuest, null, null);
		StartCoroutine( CoCreateProfileAndRequestPostLoginScreen( profile ) );
	}
	
	private System.Collections.IEnumerator CoCreateProfileAndRequestPostLoginScreen( ZSection existingProfile )
	{
		// Waits for profile creation and then two frames; CoRequestPostLoginScreen waits two more
		// before it begins the scene job, so four frames pass after creation.
		yield return StartCoroutine( ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.CoCreateProfile( existingProfile ) );
		
		yield return null; //для проигрывания анимаций
		yield return null; //для проигрывания анимаций
		
		yield return StartCoroutine( CoRequestPostLoginScreen() );
		
	}
	
	private System.Collections.IEnumerator CoRequestPostLoginScreen()
	{
		yield return null; //для проигрывания анимаций
		yield return null; //для проигрывания анимаций
		
		ZIJob job = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestPostLoginScreen();
		job.Begin();
	}

	/// <summary>
	/// The indicator and the menu always hold opposite states; true hides btn_container.
	/// </summary>
	private void EnableWaitingCursor( bool enable )
	{
		_activitiIndicator.Show( enable );
		_mainMenu.SetActive(!enable);
	}

	/// <summary>
	/// Only stores the values; CreateDlgProc uses them when the popup reports index 1.
	/// </summary>
	public void HandleClickCreate( JalriNor.Data.ZSection profile, string email, string password )
	{
		_createDlgPassword = password;
		_createDlgEmail = email;
		_createDlgProfile = profile;
	}

	public void HandleClickLogin( string login, string password )
	{
		
	}

	public void OnClick( ZGDfiLoginBtn.BtnType btn, object buttonTag )
	{
		MainDlgProc( btn );
	}

	public void OnPress( ZGDfiLoginBtn.BtnType btn, bool isPressed )
	{
		
	}

	/// <summary>
	/// The sign-up and sign-in bracket calls both map onto the waiting cursor.
	/// </summary>
	public void BeginSingnUpProcess()
	{
		EnableWaitingCursor( true );
	}
	
	public void EndSignUpProcess()
	{
		EnableWaitingCursor( false );
	}

	public void BeginSingnInProcess()
	{
		EnableWaitingCursor( true );
	}
	
	public void EndSignInProcess()
	{
		EnableWaitingCursor( false );
	}

}
