// Stand-in for the Facebook plug-in (not the plug-in): the FacebookSNS singleton and its data types, written from
// the game's callers. No Facebook user is on this machine unless a test puts one there (hostSignIn); each call
// answers, from the state at the time of the call, through its success or failure event of FacebookSNSAgent on a
// later frame. The data asked for is empty: no friends, scores, liked pages or app requests.
using System;
using System.Collections.Generic;

public class FacebookUserInfo {
	public string id;
	public string name;
}

public class FacebookScoreInfo {
}

public class FacebookAppRequest {
}

namespace Facebook {
	public enum FacebookFriendFilter {
		NotUsingApp,
	}
}

public class FacebookSNS {
	const string NotLoggedIn = "The user is not logged in to Facebook";
	static FacebookSNS _instance;

	FacebookUserInfo _deviceUser;   // the Facebook user signed in on this machine, if any
	bool _loggedIn;                 // whether the game is logged in as that user
	string _appId;
	int _postCount;

	public static FacebookSNS Instance() {
		if ( _instance == null ) {
			_instance = new FacebookSNS();
		}
		return _instance;
	}

	// For tests: a Facebook user signed in on this machine; the game's Login then succeeds as this user.
	public void hostSignIn( string userId, string userName ) {
		_deviceUser = new FacebookUserInfo { id = userId, name = userName };
	}

	// For tests: the last message the game asked to post.
	public string hostPostedMessage;

	// For tests: no user, not initialised, no answer pending.
	public static void hostReset() {
		_instance = null;
		FacebookSNSAgent.queue.Clear();
	}

	public void Init( string appId, string appSecret, bool autoFetchUserFriends, bool autoFetchUserLikedPages, bool needUserEmail,
	                  bool needUserDoBInfo, bool needUserLocationInfo, bool needUserLikesInfo, bool autoLoadScores,
	                  bool scorePolicyLowerBetter, bool debugMode, string serverReceiveScoreURL, string serverReceiveAchievementURL ) {
		_appId = appId;
	}

	public string GetAppAccessToken() {
		return _appId == null ? null : _appId + "|stand-in-app-token";
	}

	public string GetUserAccessToken() {
		return _loggedIn ? "stand-in-user-token-" + _deviceUser.id : null;
	}

	// The game's open session, not the device's user: before the game's Login it reports not logged in.
	public void DetectSSOLoginStatus() {
		bool loggedIn = _loggedIn;
		Later( delegate { FacebookSNSAgent.Raise( "OnSSOLoginStatusArrived", loggedIn, 0, 0, loggedIn ? null : NotLoggedIn ); } );
	}

	public void Login() {
		FacebookUserInfo user = _deviceUser;
		Later( delegate {
			if ( user == null ) {
				FacebookSNSAgent.Raise( "OnUserFailedToLogIn", "No Facebook user on this device" );
				return;
			}
			_loggedIn = true;
			FacebookSNSAgent.Raise( "OnUserLoggedIn" );
			FacebookSNSAgent.Raise( "OnUserInfoArrived", user );
		} );
	}

	// Always succeeds; the user stays signed in on the machine.
	public void Logout() {
		Later( delegate {
			_loggedIn = false;
			FacebookSNSAgent.Raise( "OnUserLoggedOut" );
		} );
	}

	public void GetUserFriends() { Answer( "OnUserFriendsArrived", "OnFailedToGetUserFriends", new List<FacebookUserInfo>() ); }
	// The picker shows the user's friends; none is on this machine, so a logged-in user picks none.
	public void ShowFriendPicker( bool multiSelect, int maxFriends, Facebook.FacebookFriendFilter filter ) {
		Answer( "OnFriendsPicked", "OnFailedToPickFriends", new List<string>() );
	}
	public void GetUserLikedPages() { Answer( "OnUserLikedPagesArrived", "OnFailedToGetUserLikedPages", new List<string>() ); }
	public void GetScores() { Answer( "OnScoresDataArrived", "OnFailedToGetScoresData", new List<FacebookScoreInfo>() ); }
	public void PostScore( int score ) { Answer( "OnScorePosted", "OnFailedToPostScore" ); }
	public void PostAchievement( string achievementUrl ) { Answer( "OnAchievementPosted", "OnFailedToPostAchievement" ); }
	public void PostMessage( string message, string link ) {
		hostPostedMessage = message;
		Answer( "OnMessagePosted", "OnFailedToPostMessage" );
	}

	public void PostMessage( string message, string link, string linkName, string pictureUrl, string description ) {
		Answer( "OnMessagePosted", "OnFailedToPostMessage" );
	}

	public void PostImage( byte[] image ) { PostImage( image, null ); }
	public void PostImage( byte[] image, string description ) { Answer( "OnImagePosted", "OnFailedToPostImage", NextPostId( "photo" ) ); }
	public void PostScreenShot() { PostScreenShot( null ); }
	public void PostScreenShot( string description ) { Answer( "OnScreenShotPosted", "OnFailedToPostScreenShot" ); }

	public void PostStoryWithFeedDialog( string friendId, string name, string caption, string description, string link,
	                                     string pictureUrl, string sourceUrl ) {
		Answer( "OnStoryPostedWithFeedDialog", "OnFailedToPostStoryWithFeedDialog", NextPostId( "story" ) );
	}

	public void InviteFriends( List<string> friendIds, string title, string message, bool frictionless ) {
		Answer( "OnFriendsInvited", "OnFailedToInviteFriends" );
	}

	public void SendAppRequest( List<string> recipientIds, string title, string message, Dictionary<string, string> data, bool frictionless ) {
		Answer( "OnAppRequestSent", "OnFailedToSendAppRequest" );
	}

	// There is no failure event for a like: without a logged-in user nothing answers.
	public void LikePage( string pageId ) {
		if ( _loggedIn ) {
			Later( delegate { FacebookSNSAgent.Raise( "OnPageLiked", pageId ); } );
		}
	}

	public void GetUserProfilePicture( string userId ) { GetUserProfilePicture( userId, 0, 0 ); }

	public void GetUserProfilePicture( string userId, int width, int height ) {
		string url = "stand-in://facebook/" + userId + "/picture?width=" + width + "&height=" + height;
		if ( _loggedIn ) {
			Later( delegate { FacebookSNSAgent.Raise( "OnUserProfilePictureArrived", userId, url ); } );
		} else {
			Later( delegate { FacebookSNSAgent.Raise( "OnFailedToGetUserProfilePicture", userId, NotLoggedIn ); } );
		}
	}

	// Every graph request answers an empty JSON object.
	public void RequestGraph( string requestId, string httpMethod, string graphPath, Dictionary<string, string> graphParams ) {
		if ( _loggedIn ) {
			Later( delegate { FacebookSNSAgent.Raise( "OnRequestGraphResultArrived", requestId, "{}" ); } );
		} else {
			Later( delegate { FacebookSNSAgent.Raise( "OnFailedToRequestGraph", requestId, NotLoggedIn ); } );
		}
	}

	public void RequestNewReadPermissions( string[] permissions ) {
		List<string> list = new List<string>( permissions ?? new string[0] );
		if ( _loggedIn ) {
			Later( delegate { FacebookSNSAgent.Raise( "OnNewReadPermissionsGranted", list ); } );
		} else {
			Later( delegate { FacebookSNSAgent.Raise( "OnFailedToRequestNewReadPermissions", list, NotLoggedIn ); } );
		}
	}

	// The success event with its arguments when logged in, else the failure event with the reason.
	void Answer( string success, string failure, params object[] successArgs ) {
		if ( _loggedIn ) {
			Later( delegate { FacebookSNSAgent.Raise( success, successArgs ); } );
		} else {
			Later( delegate { FacebookSNSAgent.Raise( failure, NotLoggedIn ); } );
		}
	}

	string NextPostId( string kind ) {
		_postCount++;
		return "stand-in-" + kind + "-" + _postCount;
	}

	static void Later( Action action ) {
		FacebookSNSAgent.queue.Add( action );
	}
}
