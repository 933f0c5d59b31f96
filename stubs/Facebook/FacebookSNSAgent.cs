// Stand-in for the Facebook plug-in (not the plug-in): the agent MonoBehaviour whose static events carry every
// answer, with the delegate types the game's callers subscribe with. Written from the callers. The agent's
// Update delivers the answers FacebookSNS queued, each on a frame after the one it was asked in.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class FacebookSNSAgent : MonoBehaviour {
	public string appIdIOS;
	public string appIdAndroid;
	public bool debugMode;

	public delegate void OnUserLoggedIn_Delegate();
	public delegate void OnUserLoggedOut_Delegate();
	public delegate void OnUserFailedToLogIn_Delegate( string err );
	public delegate void OnSSOLoginStatusArrived_Delegate( bool loggedIn, int errorCode, int subErrorCode, string errorMessage );
	public delegate void OnUserInfoArrived_Delegate( FacebookUserInfo userInfo );
	public delegate void OnFailedToGetUserInfo_Delegate( string err );
	public delegate void OnAppRequestReceived_Delegate( FacebookAppRequest request );
	public delegate void OnFailedToReceiveAppRequest_Delegate( string err );
	public delegate void OnScoresDataArrived_Delegate( List<FacebookScoreInfo> scores );
	public delegate void OnFailedToGetScoresData_Delegate( string err );
	public delegate void OnUserFriendsArrived_Delegate( List<FacebookUserInfo> friends );
	public delegate void OnFailedToGetUserFriends_Delegate( string err );
	public delegate void OnFriendsPicked_Delegate( List<string> friendIds );
	public delegate void OnFailedToPickFriends_Delegate( string err );
	public delegate void OnUserLikedPagesArrived_Delegate( List<string> pageIds );
	public delegate void OnFailedToGetUserLikedPages_Delegate( string err );
	public delegate void OnUserProfilePictureArrived_Delegate( string userId, string pictureUrl );
	public delegate void OnFailedToGetUserProfilePicture_Delegate( string userId, string err );
	public delegate void OnFriendsInvited_Delegate();
	public delegate void OnFailedToInviteFriends_Delegate( string err );
	public delegate void OnPageLiked_Delegate( string pageId );
	public delegate void OnAchievementPosted_Delegate();
	public delegate void OnFailedToPostAchievement_Delegate( string err );
	public delegate void OnImagePosted_Delegate( string photoId );
	public delegate void OnFailedToPostImage_Delegate( string err );
	public delegate void OnMessagePosted_Delegate();
	public delegate void OnFailedToPostMessage_Delegate( string err );
	public delegate void OnScorePosted_Delegate();
	public delegate void OnFailedToPostScore_Delegate( string err );
	public delegate void OnScreenShotPosted_Delegate();
	public delegate void OnFailedToPostScreenShot_Delegate( string err );
	public delegate void OnStoryPostedWithFeedDialog_Delegate( string storyId );
	public delegate void OnFailedToPostStoryWithFeedDialog_Delegate( string err );
	public delegate void OnRequestGraphResultArrived_Delegate( string requestId, string result );
	public delegate void OnFailedToRequestGraph_Delegate( string requestId, string err );
	public delegate void OnNewReadPermissionsGranted_Delegate( List<string> permissions );
	public delegate void OnFailedToRequestNewReadPermissions_Delegate( List<string> permissions, string err );
	public delegate void OnAppRequestSent_Delegate();
	public delegate void OnFailedToSendAppRequest_Delegate( string err );

	public static event OnUserLoggedIn_Delegate OnUserLoggedIn;
	public static event OnUserLoggedOut_Delegate OnUserLoggedOut;
	public static event OnUserFailedToLogIn_Delegate OnUserFailedToLogIn;
	public static event OnSSOLoginStatusArrived_Delegate OnSSOLoginStatusArrived;
	public static event OnUserInfoArrived_Delegate OnUserInfoArrived;
	public static event OnFailedToGetUserInfo_Delegate OnFailedToGetUserInfo;
	public static event OnAppRequestReceived_Delegate OnAppRequestReceived;
	public static event OnFailedToReceiveAppRequest_Delegate OnFailedToReceiveAppRequest;
	public static event OnScoresDataArrived_Delegate OnScoresDataArrived;
	public static event OnFailedToGetScoresData_Delegate OnFailedToGetScoresData;
	public static event OnUserFriendsArrived_Delegate OnUserFriendsArrived;
	public static event OnFailedToGetUserFriends_Delegate OnFailedToGetUserFriends;
	public static event OnFriendsPicked_Delegate OnFriendsPicked;
	public static event OnFailedToPickFriends_Delegate OnFailedToPickFriends;
	public static event OnUserLikedPagesArrived_Delegate OnUserLikedPagesArrived;
	public static event OnFailedToGetUserLikedPages_Delegate OnFailedToGetUserLikedPages;
	public static event OnUserProfilePictureArrived_Delegate OnUserProfilePictureArrived;
	public static event OnFailedToGetUserProfilePicture_Delegate OnFailedToGetUserProfilePicture;
	public static event OnFriendsInvited_Delegate OnFriendsInvited;
	public static event OnFailedToInviteFriends_Delegate OnFailedToInviteFriends;
	public static event OnPageLiked_Delegate OnPageLiked;
	public static event OnAchievementPosted_Delegate OnAchievementPosted;
	public static event OnFailedToPostAchievement_Delegate OnFailedToPostAchievement;
	public static event OnImagePosted_Delegate OnImagePosted;
	public static event OnFailedToPostImage_Delegate OnFailedToPostImage;
	public static event OnMessagePosted_Delegate OnMessagePosted;
	public static event OnFailedToPostMessage_Delegate OnFailedToPostMessage;
	public static event OnScorePosted_Delegate OnScorePosted;
	public static event OnFailedToPostScore_Delegate OnFailedToPostScore;
	public static event OnScreenShotPosted_Delegate OnScreenShotPosted;
	public static event OnFailedToPostScreenShot_Delegate OnFailedToPostScreenShot;
	public static event OnStoryPostedWithFeedDialog_Delegate OnStoryPostedWithFeedDialog;
	public static event OnFailedToPostStoryWithFeedDialog_Delegate OnFailedToPostStoryWithFeedDialog;
	public static event OnRequestGraphResultArrived_Delegate OnRequestGraphResultArrived;
	public static event OnFailedToRequestGraph_Delegate OnFailedToRequestGraph;
	public static event OnNewReadPermissionsGranted_Delegate OnNewReadPermissionsGranted;
	public static event OnFailedToRequestNewReadPermissions_Delegate OnFailedToRequestNewReadPermissions;
	public static event OnAppRequestSent_Delegate OnAppRequestSent;
	public static event OnFailedToSendAppRequest_Delegate OnFailedToSendAppRequest;

	// Answers queued by FacebookSNS: those queued before an agent's previous Update run in its next one.
	internal static readonly List<Action> queue = new List<Action>();
	List<Action> _ready = new List<Action>();

	void Update() {
		List<Action> ready = _ready;
		_ready = new List<Action>( queue );
		queue.Clear();
		foreach ( Action action in ready ) {
			action();
		}
	}

	// Raises the static event of that name (a field-like event's delegate is kept in a field of its name).
	internal static void Raise( string eventName, params object[] args ) {
		FieldInfo field = typeof( FacebookSNSAgent ).GetField( eventName, BindingFlags.Static | BindingFlags.NonPublic );
		if ( field == null ) {
			throw new MissingMemberException( "FacebookSNSAgent", eventName );
		}
		Delegate handlers = (Delegate)field.GetValue( null );
		if ( handlers != null ) {
			try {
				handlers.DynamicInvoke( args );
			} catch ( TargetInvocationException e ) {
				ExceptionDispatchInfo.Capture( e.InnerException ).Throw();
			}
		}
	}
}
