/*
 * Sign-up popup that gathers an email, a password and its confirmation from three inputs, and
 * keeps the next button locked until all three hold text. A click with tag 1 checks the entries
 * and then runs account creation as a fiber. The fiber hides the view, checks the connection and
 * sends a template profile with the credentials. On success it tells createDelegate and then
 * passes the saved click to the base view; on failure it writes the reason into message and shows
 * the view again. Clicks with any other tag go straight to the base handling.
 */
#region Using Directives

using PlayerIOClient;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;
using Logger = UnityEngine.Debug;

#endregion

class ZGDfiAlertViewLoginCreate : ZGDfiAlertView
{
	/// <summary>
	/// ZGDfiLoginController implements this and stores what HandleClickCreate receives, for use
	/// after the popup reports its button.
	/// </summary>
	public interface ICreateDelegate
	{
		void HandleClickCreate( ZSection profile, string email, string password );
		void BeginSingnUpProcess();
		void EndSignUpProcess();
	}
	
	private string _email;
	private string _password;
	private string _confirmPassword;

	public UIInput[] inputArray;
	public ZGDfiLabel message;

	/// <summary>
	/// Button type and tag of the accepted click, kept so the fiber can finish that click after its
	/// asynchronous steps.
	/// </summary>
	private ZGDfiPopupViewBtn.BtnType _btType;
	private object _btTag;

	private ZGDfiButton _btnNext;

	public ICreateDelegate createDelegate;

	public bool showAlertViewBg = true;

	/// <summary>
	/// Expects a child named btn_next and at least three inputs, each with a ZGDfiUiInputChanged;
	/// submit and every text change both write the same fields.
	/// </summary>
	protected override void DoStart()
	{
		UnityEngine.Transform tranformNext = transform.Find( "btn_next" );
		_btnNext = tranformNext.GetComponent<ZGDfiButton>();
		// Locked at start because the inputs are only checked when they change or are submitted.
		_btnNext.isLocked = true;
		
		inputArray[0].onSubmit += OnSubmitEmail;
		inputArray[1].onSubmit += OnSubmitPassword;
		inputArray[2].onSubmit += OnSubmitPasswordConfirm;
		
		ZGDfiUiInputChanged ch = inputArray[0].gameObject.GetComponent<ZGDfiUiInputChanged>();
		ch.onInputChanged += OnInputChangedEmail;
		ch = inputArray[1].gameObject.GetComponent<ZGDfiUiInputChanged>();
		ch.onInputChanged += OnInputChangedPassword;
		ch = inputArray[2].gameObject.GetComponent<ZGDfiUiInputChanged>();
		ch.onInputChanged += OnInputChangedPasswordConfirm;
	}

	public string email
	{
		get
		{
			return _email;
		}
	}

	public string password
	{
		get
		{
			return _password;
		}
	}

	protected override void DoOnClick( ZGDfiPopupViewBtn.BtnType buttonType, object buttonTag )
	{
		bool runBase = true;
		
		int idxBtn;
		// A tag that does not parse leaves idxBtn at 0, so such clicks go to the base handler.
		int.TryParse( buttonTag.ToString(), out idxBtn );
		if ( idxBtn == 1 )
		{
			runBase = false;
			
			int idxAtChar = 0;
			
			if( email != null )
			{
				idxAtChar = email.IndexOf( '@' );
			}
			
			if( idxAtChar < 1 )
			{
				message.text = TalmeTro.ZLocUtility.String("alert_view_message_login_email_invalid_address").text;
			}
			else if( email.Substring( idxAtChar ).Equals( "@ou.ya" ) )
			{
				message.text = TalmeTro.ZLocUtility.String("alert_view_message_login_email_already_registered").text;
			}
			else if( _confirmPassword != _password )
			{
				message.text = TalmeTro.ZLocUtility.String("alert_view_message_login_invalid_password_confirm").text;
			}
			else
			{
				// Saved only once every check passes; CoCreateUser replays them to the base
				// handler.
				_btType = buttonType;
				_btTag = buttonTag;
				
				ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber( CoCreateUser, null );
			}
		}
		
		if ( runBase )
		{
			base.DoOnClick( buttonType, buttonTag );
		}
	}

	private System.Collections.IEnumerator CoCreateUser( object param )
	{
		Hide();
		
		bool viewWasDestroyedAndClosed = false;

		// Every path through the fiber ends this activity view with ForceFetch below.
		ZGDfiJobShowActivity jobShowActivity = new ZGDfiJobShowActivity( TalmeTro.ZLocUtility.String("activity_view_message_loading"), showAlertViewBg );
		jobShowActivity.Begin();
		
		ZJobCheckInternet jobCheckInternet = new ZJobCheckInternet();
		jobCheckInternet.Begin();
		
		// Polls once per frame until the connectivity job reports a result.
		while( jobCheckInternet.isFetched == false )
		{
			yield return null;
		}
		
		bool isInternetConnected = jobCheckInternet.isSuccessful;
		
		if( isInternetConnected == true )
		{
			ZSection profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile( "default_profile_core" );
			// The login manager derives the template's name value from the email.
			profile.SetupValue<string>( ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.ParseLoginEmail( email ), "name" );
				
			TalmeTro.ZJobLoginSignUp createLoginJob = new TalmeTro.ZJobLoginSignUp( email, _password, profile, ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId );
			createLoginJob.Begin();
			
			while( createLoginJob.isFetched == false )
			{
				yield return null;
			}
			
			if( createLoginJob.isSuccessful == false )
			{
				//конец регистрации
				message.text = createLoginJob.ans.description;
			}
			else
			{
				// The delegate is told before the base click handling runs, so a delegate already
				// holds the profile and credentials by then.
				if( createDelegate != null )
				{
					createDelegate.HandleClickCreate( profile, email, _password );
				}
				
				base.DoOnClick( _btType, _btTag );
				
				// Skips the final Show once the click has been passed on.
				viewWasDestroyedAndClosed = true;
			}
		}
		else
		{
			message.text = TalmeTro.ZLocUtility.String("alert_view_message_error_internet_connection" ).text;
		}
		
		jobShowActivity.ForceFetch( true );
		
		if( viewWasDestroyedAndClosed == false )
		{
			Show();
		}
	}

	/// <summary>
	/// True while any input is null or empty; with three inputs, one empty field keeps the next
	/// button locked.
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

	private void OnSubmitPasswordConfirm( string passwordConfirm )
	{
		_confirmPassword = passwordConfirm;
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

	private void OnInputChangedPasswordConfirm( UIInput input )
	{
		_confirmPassword = input.text;
		_btnNext.isLocked = ShouldLockBtn();
	}

	private void BeginProcess()
	{
		if( createDelegate != null )
		{
			createDelegate.BeginSingnUpProcess();
		}
	}

	private void EndProcess()
	{
		if( createDelegate != null )
		{
			createDelegate.EndSignUpProcess();
		}
	}
}
