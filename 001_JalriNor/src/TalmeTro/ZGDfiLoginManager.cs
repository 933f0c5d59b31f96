/*
 * Holds the player's login state and credentials, exposed to the inspector. LogIn and LogOut
 * update them and mirror the credentials to the app variables manager. playerId is derived from
 * the stored email. ZJobEnsureRegisteredClient reuses the cached PlayerIO client, or connects with
 * the stored credentials and caches the new client for later jobs.
 */
using UnityEngine;
using System;
using System.Collections;
using JalriNor.Skeleton;
using JalriNor;
using JalriNor.Data;
using JalriNor.DotNet;
using JalriNor.Global;
using TalmeTro;
using TalmeTro.PlayerIo;
using PlayerIOClient;

public class ZGDfiLoginManager: ZScriptGlob<ZGDfiLoginManager> {
	[SerializeField]
	private bool _shouldShowLoginScreen;
	[SerializeField]
	private string _email;
	[SerializeField]
	private string _password;
	[SerializeField]
	private State _state;

	public Action eventSignupSuccess = () => { };

	public bool isLogIn {
		get { return _state != State.LoggedOut; }
	}

	public bool isGuest {
		get { return _state == State.LoggedInGuest; }
	}

	[Obsolete("Use playerId instead")]
	public string email {
		get { return _email; }
	}

	public string playerId {
		get {
			string id = null;
			if (_email != null) {
				id = EmailToPlayerId(_email);
			}
			return id;
		}
	}

	public string EmailToPlayerId(string email) {
		return email.Replace("@", "_");
	}

	public string password {
		get { return _password; }
	}

	public bool shouldShowLoginScreen {
		get { return _shouldShowLoginScreen; }
	}

	public void LogOut() {
		_state = State.LoggedOut;
		_shouldShowLoginScreen = true;
		// Stored credentials are cleared as well as the in-memory fields.
		ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.SetCredentials(string.Empty, string.Empty);
		_email = null;
		_password = null;
	}

	public void LogIn(State state, string email, string password) {
		if (email != null) {
			// A null email leaves the previous email in place, although the app variables manager
			// receives an empty one.
			_email = email.ToLower();
		}
		_password = password;
		_state = state;
		// The email is passed here in its original case, not the lowercased copy.
		ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.SetCredentials(email ?? string.Empty, password ?? string.Empty);
	}

	public ZIJob RequestSynchronize(ZSection data) {
		return null;
	}

	public string ParseLoginEmail(string eMail) {
		int atIndex = eMail.IndexOf('@');
		if (atIndex < 0) {
			return eMail;
		}
		return eMail.Substring(0, atIndex);
	}

	public enum State: int {
		LoggedOut = 0,
		LoggedIn = 1,
		LoggedInGuest = 2,
	}
}

namespace TalmeTro {
	public class ZJobEnsureRegisteredClient: ZJob<ZJobEnsureRegisteredClient.Ans> {
		protected override void DoBegin() {
			if (ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient != null) {
				Fetch(new Ans(true, ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient));
			} else {
				// The raw email is needed here because connecting uses the credentials themselves.
				string email = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.email;
				string password = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.password;
				if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password)) {
					// Without both credentials the job fails immediately and does not connect.
					Fetch(new Ans(false, null));
				} else {
					StartCoroutine(CoConnect(email, password));
				}
			}
		}

		private IEnumerator CoConnect(string email, string password) {
			string appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
			ZPlayerIoJobConnect jobConnect = new ZPlayerIoJobConnect(appId, email, password);
			yield return BeginAndWaitJob(jobConnect);
			if (jobConnect.isSuccessful) {
				// Cached so later jobs return this client without reconnecting.
				ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient = jobConnect.ans.client;
			}
			Fetch(new Ans(jobConnect.ans.isSuccessful, jobConnect.ans.client));
		}

		public class Ans: ZAnsSimple {
			public Client registeredClient;

			public Ans(bool isSuccessful, Client registeredClient) : base(isSuccessful) {
				this.registeredClient = registeredClient;
			}
		}
	}
}
