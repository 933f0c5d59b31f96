/*
 * Creates the Facebook SDK agent as a child object, fills a config and initialises the SDK on
 * load, then subscribes to the agent's static events. Login and logout callbacks set the
 * connection state, and SetFacebookState raises eventFacebookStateChanged only when the state
 * actually changes. After load, an automatic login attempt runs. Facebook jobs are queued through
 * ScheduleQu, and the queue is ticked on every Update.
 */
using UnityEngine;
using System;
using System.Collections;
using TalmeTro;
using TalmeTro.Facebook;
using JalriNor;
using JalriNor.Skeleton;

public class ZGDfiFacebookManager: ZScriptGlob<ZGDfiFacebookManager> {
	[SerializeField]
	private ZFacebookState _facebookState;
	private ZFacebookConfig _config;
	private FacebookUserInfo _currentUserInfo;
	private ZJobContainerQueue<ZIFacebookJob> _jobsRival = new ZJobContainerQueue<ZIFacebookJob>();

	public Action<ZFacebookState> eventFacebookStateChanged = state => { };

	protected override void DoLoad() {
		// Parented to this manager, so it shares the manager's scene lifetime.
		GameObject agentObject = new GameObject("sns_agent");
		FacebookSNSAgent agent = agentObject.AddComponent<FacebookSNSAgent>();
		agentObject.transform.parent = transform;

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

		agent.appIdIOS = _config.appIdIos;
		agent.appIdAndroid = _config.appIdAndroid;
		agent.debugMode = _config.debugMode;

		FacebookSNS.Instance();
		// Init receives the Android app id; the iOS id reaches only the agent.
		FacebookSNS.Instance().Init(_config.appIdAndroid, _config.appSecret, _config.autoFetchUserFriends, _config.autoFetchUserLikedPages, _config.needUserEmail, _config.needUserDoBInfo, _config.needUserLocationInfo, _config.needUserLikesInfo, _config.autoLoadScores, _config.scorePolicyLowerBetter, _config.debugMode, _config.serverReceiveScoreURL, _config.serverReceiveAchievementURL);

		FacebookSNSAgent.OnUserInfoArrived += OnUserInfoArrived;
		FacebookSNSAgent.OnFailedToGetUserInfo += OnFailedToGetUserInfo;
		FacebookSNSAgent.OnAppRequestReceived += OnAppRequestReceived;
		FacebookSNSAgent.OnFailedToReceiveAppRequest += OnFailedToReceiveAppRequest;
		FacebookSNSAgent.OnUserLoggedIn += OnUserLoggedIn;
		FacebookSNSAgent.OnUserLoggedOut += OnUserLoggedOut;
	}

	protected override void DoPostLoad() {
		StartCoroutine(CoTryAutoLogin());
	}

	public ZFacebookState facebookState {
		get { return _facebookState; }
	}

	public bool isConnected {
		get { return _facebookState == ZFacebookState.Connected; }
	}

	public string AppAccessToken {
		get { return FacebookSNS.Instance().GetAppAccessToken(); }
	}

	public string UserAccessToken {
		get { return FacebookSNS.Instance().GetUserAccessToken(); }
	}

	public FacebookUserInfo currentUser {
		get { return _currentUserInfo; }
	}

	public ZFacebookConfig config {
		get { return _config; }
	}

	/// <summary>
	/// The queue stores each job with the action that runs it, and Update ticks the queue.
	/// </summary>
	public void ScheduleQu(ZIFacebookJob job, Action funcExecute) {
		_jobsRival.Add(job, funcExecute);
	}

	public void Update() {
		_jobsRival.TickContainer();
	}

	public void SetFacebookState(ZFacebookState facebookState) {
		ZFacebookState previousState = _facebookState;
		_facebookState = facebookState;
		// Repeated reports of the same state raise no event.
		if (previousState != _facebookState) {
			eventFacebookStateChanged(_facebookState);
		}
	}

	private void OnUserInfoArrived(FacebookUserInfo userInfo) {
		// Kept for currentUser until replaced by the next arrival.
		_currentUserInfo = userInfo;
	}

	private void OnFailedToGetUserInfo(string err) {
	}

	private void OnAppRequestReceived(FacebookAppRequest request) {
	}

	private void OnFailedToReceiveAppRequest(string err) {
	}

	private void OnUserLoggedIn() {
		SetFacebookState(ZFacebookState.Connected);
	}

	private void OnUserLoggedOut() {
		SetFacebookState(ZFacebookState.Disconnected);
	}

	private IEnumerator CoTryAutoLogin() {
		// Detecting stays visible until detection finishes.
		SetFacebookState(ZFacebookState.Detecting);
		ZFacebookJobDetectSsoLoginStatus jobDetectStatus = new ZFacebookJobDetectSsoLoginStatus();
		jobDetectStatus.Begin();
		while (!jobDetectStatus.isFetched) {
			yield return null;
		}
		// A successful login does not set Connected here; that comes from the OnUserLoggedIn
		// callback. Only failures set Disconnected directly.
		if (jobDetectStatus.isSuccessful && jobDetectStatus.ans.loggedIn) {
			ZFacebookJobLogin jobLogin = new ZFacebookJobLogin();
			jobLogin.Begin();
			while (!jobLogin.isFetched) {
				yield return null;
			}
			if (!jobLogin.isSuccessful) {
				SetFacebookState(ZFacebookState.Disconnected);
			}
		} else {
			SetFacebookState(ZFacebookState.Disconnected);
		}
	}
}
