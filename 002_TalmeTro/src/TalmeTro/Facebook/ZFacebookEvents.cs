/*
 * Lists the social event kinds: login and logout, invites, the various posts, and reads of scores,
 * users, friends, requests and pictures.
 */
namespace TalmeTro.Facebook
{
	public enum ZFacebookEvents
	{
		logIn,
		logOut,
		inviteFriend,
		linkPage,
		tagFriendInImage,
		grantNewReadPermission,
		dismissFriendPicker,
		postAppRequest,
		postAchievement,
		postImage,
		postMessage,
		postScreenShot,
		postScore,
		postScoreMessage,
		postScoreMessageWithDialog,
		getScore,
		getUserInfo,
		getFliends,
		getGraphResult,
		getAppRequest,
		getUserPicture,
		getLoginSsoStatus,
		getUserLinkedPage
	}
}
