/*
 * Holds the session's login state and credentials in serialized fields. LogIn stores the email in
 * lower case along with the password and state, and passes the credentials to the app variables
 * manager. LogOut clears them and flags the login screen for display. The player id is derived
 * from the stored email by replacing '@' with '_'.
 */
using System;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using JalriNor.Global;

public class ZGDfiLoginManager : ZScriptGlob<ZGDfiLoginManager>
{
	public enum State
	{
		LoggedOut,
		LoggedIn,
		LoggedInGuest,
	}	

	public System.Action eventSignupSuccess = () => {};
	[UnityEngine.SerializeField]
	private bool _shouldShowLoginScreen;
	[UnityEngine.SerializeField]
	private string _email;

	[UnityEngine.SerializeField]
	private string _password;

	[UnityEngine.SerializeField]
	private State _state;

	#region Public members
	public bool isLogIn
	{
		get
		{
			return _state != State.LoggedOut;
		}
	}
	
	public bool isGuest
	{
		get
		{
			return _state == State.LoggedInGuest;
		}
	}

	[Obsolete("Use playerId instead")]
	public string email
	{
		get
		{
			return _email;
		}
	}

	public string playerId
	{
		get
		{
			string playerId = null;
			if (_email != null)
			{
				playerId = EmailToPlayerId(_email);
			}
			return playerId;
		}
	}

	public string EmailToPlayerId(string email)
	{
		return email.Replace("@", "_");
	}
	
	public string password
	{
		get
		{
			return _password;
		}
	}

	public bool shouldShowLoginScreen
	{
		get
		{
			return _shouldShowLoginScreen;
		}
	}

	public void LogOut()
	{
		_state = State.LoggedOut;
		_shouldShowLoginScreen = true;
		ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.SetCredentials(string.Empty, string.Empty);
		_email = null;
		_password = null;
	}

	/// <summary>
	/// A null email leaves any previously stored email in place. SetCredentials receives the email
	/// as passed in, not the lowercased copy.
	/// </summary>
	public void LogIn(State state, string email, string password)
	{
		if (email != null)
		{
			_email = email.ToLower();
		}
		_password = password;

		_state = state;

		ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.SetCredentials(email ?? string.Empty, password ?? string.Empty);
	}

	public ZIJob RequestSynchronize(ZSection data)
	{
		return null;
	}
		
	/// <summary>
	/// Returns the part before the first '@'. For example, "name@host" gives "name". With no '@',
	/// IndexOf returns -1 and Substring throws an ArgumentOutOfRangeException.
	/// </summary>
	public string ParseLoginEmail(string eMail)
	{
		int pos = eMail.IndexOf('@');
		return eMail.Substring(0, pos);
	}
	#endregion
}
