/*
 * Sets up and tracks a Facebook connection for a Unity singleton. On load it creates a child
 * object that carries the callback agent, fills a config, initialises the FacebookSNS singleton
 * from that config and subscribes to the agent's static events. After loading, a coroutine checks
 * for an existing single-sign-on session and logs in, moving the state from Detecting to Connected
 * or Disconnected. Every state change goes through SetFacebookState, which raises
 * eventFacebookStateChanged only when the value really changes. Jobs added through ScheduleQu are
 * ticked once per frame from Update.
 */
using TalmeTro.Facebook;
using System;
using System.Collections;
using System.Collections.Generic;
using JalriNor;

public class SyviLiaFacebookManager : JalriNor.Skeleton.ZScriptGlob<SyviLiaFacebookManager>
{
	[UnityEngine.SerializeField]
	private ZFacebookState _facebookState;
	/// <summary>
	/// Starts as an empty lambda, so SetFacebookState can invoke it without a null check unless a
	/// caller assigns null.
	/// </summary>
	public System.Action<ZFacebookState> eventFacebookStateChanged = (state) => { };
	/// <summary>
	/// Holds jobs queued by ScheduleQu, and Update advances them once per frame.
	/// </summary>
	JalriNor.ZJobContainerQueue<ZIFacebookJob> _jobsRival = new ZJobContainerQueue<ZIFacebookJob>();
	ZFacebookConfig _config = null;
	/// <summary>
	/// Stays null until OnUserInfoArrived stores the user info that the agent reports.
	/// </summary>
	FacebookUserInfo _currentUserInfo;

	//-------------------------------
	protected override void DoLoad()
	{
		// Create SNS agent that receives callbacks from SNS providers
		var objSns = new UnityEngine.GameObject("sns_agent");
		FacebookSNSAgent snsAgent = objSns.AddComponent<FacebookSNSAgent>();
		// Parenting the agent under this object ties its lifetime to the manager's GameObject.
		objSns.transform.parent = transform;

		//------------------------------
		// facebook connection config
		//------------------------------
		_config = new ZFacebookConfig();
		_config.autoFetchUserFriends = true;
		_config.autoFetchUserLikedPages = true;

		_config.needUserEmail = false;
		_config.needUserDoBInfo = false;
		_config.needUserLocationInfo = false;
		_config.needUserLikesInfo = false;

		_config.autoLoadScores = true;
		_config.scorePolicyLowerBetter = false;
		_config.debugMode = false;
		_config.appIdIos = "YOUR_FACEBOOK_APP_ID";
		_config.appIdAndroid = "YOUR_FACEBOOK_APP_ID";
		_config.appSecret = "YOUR_FACEBOOK_APP_SECRET";

		_config.serverReceiveScoreURL = "serverReceiveScoreURL";
		_config.serverReceiveAchievementURL = "serverReceiveAchievementURL";

		// The agent receives the same app ids and debug flag that FacebookSNS gets below, so both
		// sides use one config.
		snsAgent.appIdIOS = _config.appIdIos;
		snsAgent.appIdAndroid = _config.appIdAndroid;
		snsAgent.debugMode = _config.debugMode;

		FacebookSNS.Instance();

		FacebookSNS.Instance().Init(
			_config.appIdAndroid,
			_config.appSecret,
			_config.autoFetchUserFriends,
			_config.autoFetchUserLikedPages,
			_config.needUserEmail,
			_config.needUserDoBInfo,
			_config.needUserLocationInfo,
			_config.needUserLikesInfo,
			_config.autoLoadScores,
			_config.scorePolicyLowerBetter,
			_config.debugMode,
			_config.serverReceiveScoreURL,
			_config.serverReceiveAchievementURL);

		// These are static events of the agent type, so the handlers stay attached to the type
		// rather than to the snsAgent instance created above.
		FacebookSNSAgent.OnUserInfoArrived += OnUserInfoArrived;
		FacebookSNSAgent.OnFailedToGetUserInfo += OnFailedToGetUserInfo;

		FacebookSNSAgent.OnAppRequestReceived += OnAppRequestReceived;
		FacebookSNSAgent.OnFailedToReceiveAppRequest += OnFailedToReceiveAppRequest;

		FacebookSNSAgent.OnUserLoggedIn += OnUserLoggedIn;
		FacebookSNSAgent.OnUserLoggedOut += OnUserLoggedOut;
	}

	//-------------------------------
	protected override void DoPostLoad()
	{
		// Login success arrives only through OnUserLoggedIn, which DoLoad subscribes, so the
		// coroutine needs those handlers in place.
		StartCoroutine(CoTryAutoLogin());
	}

	//-------------------------------
	public ZFacebookState facebookState { get { return _facebookState; } }
	public bool isConnected { get { return (_facebookState == ZFacebookState.Connected); } }
	/// <summary>
	/// Each read forwards to the FacebookSNS singleton, and nothing is cached here.
	/// </summary>
	public string AppAccessToken { get { return FacebookSNS.Instance().GetAppAccessToken(); } }
	public string UserAccessToken { get { return FacebookSNS.Instance().GetUserAccessToken(); } }
	public FacebookUserInfo currentUser { get { return _currentUserInfo; } }
	public ZFacebookConfig config { get { return _config; } }

	//-------------------------------
	public void ScheduleQu(ZIFacebookJob job, System.Action funcExecute)
	{
		_jobsRival.Add(job, funcExecute);
	}

	//-------------------------------
	public void Update()
	{
		_jobsRival.TickContainer();
	}

	//-------------------------------
	public void SetFacebookState(ZFacebookState facebookState)
	{
		// Because the old and new values are compared, setting Connected while already Connected
		// raises no event.
		ZFacebookState prevState = _facebookState;
		_facebookState = facebookState;
		if (prevState != _facebookState)
		{
			eventFacebookStateChanged (_facebookState);
		}
	}

	//-------------------------------
	void OnUserInfoArrived(FacebookUserInfo userInfo)
	{
		_currentUserInfo = userInfo;
	}

	//-------------------------------
	void OnFailedToGetUserInfo(string err)
	{
	}

	//-------------------------------
	void OnAppRequestReceived(FacebookAppRequest request)
	{
	}

	//-------------------------------
	void OnFailedToReceiveAppRequest(string err)
	{
	}

	//-------------------------------
	void OnUserLoggedIn()
	{
		// The manager reaches Connected only through this callback, because CoTryAutoLogin sets
		// only Detecting and Disconnected itself.
		SetFacebookState(ZFacebookState.Connected);
	}

	//-------------------------------
	void OnUserLoggedOut()
	{
		SetFacebookState(ZFacebookState.Disconnected);
	}

	//-------------------------------
	IEnumerator CoTryAutoLogin()
	{
		SetFacebookState(ZFacebookState.Detecting);

		ZFacebookJobDetectSsoLoginStatus jobDetectStatus = new ZFacebookJobDetectSsoLoginStatus();
		jobDetectStatus.Begin();
		// This polls once per frame until the job reports that it has fetched a result, and the
		// state stays Detecting while it waits.
		while (jobDetectStatus.isFetched == false)
		{
			yield return null;
		}

		// Login is attempted only when detection succeeded and reports an existing session, and a
		// failed detection or no session both end in Disconnected.
		if (jobDetectStatus.isSuccessful && jobDetectStatus.ans.loggedIn)
		{
			ZFacebookJobLogin jobLogin = new ZFacebookJobLogin();
			jobLogin.Begin();
			while (jobLogin.isFetched == false)
			{
				yield return null;
			}

			// A successful login sets no state here, because Connected comes from the
			// OnUserLoggedIn event.
			if (!jobLogin.isSuccessful)
			{
				SetFacebookState(ZFacebookState.Disconnected);
			}
		}
		else
		{
			SetFacebookState(ZFacebookState.Disconnected);
		}
	}
}
