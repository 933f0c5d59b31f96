/*
 * Holds the string names used for BigDB tables, the app settings object, object fields and
 * indexes. The jobs and ZPlayerIoDbUtility read and write these names, so changing a value here
 * changes what is stored and queried. Each index constant is set to the matching field constant,
 * so the index name is always the field's name.
 */
namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoKey
	{
		#region Table Key
		public const string tableApp = "App";
		public const string tableDeviceLoggined = "DeviceLoggined";
		/// <summary>
		/// The party invite constant names the table "MatchInvite", so the stored table name
		/// differs from the constant's name.
		/// </summary>
		public const string tablePartyInvite = "MatchInvite";
		public const string tablePlayerStatus = "PlayerStatus";
		public const string tablePlayerInfo = "PlayerInfo";
		public const string tableFriends = "Friends";
		public const string tableFriendInvite = "FriendInvite";
		public const string tableProfileAch = "ProfileAch";
		public const string tableProfileLeague = "ProfileLeague";
		#endregion
		
		#region Object Key
		//App
		public const string objectAppSettings = "settings";
		
		#endregion

		#region Field Key for Object
		//App
		public const string fieldDefaultVersion = "version";
		public const string fieldIosVersion = "iosVersion";
		public const string fieldAndroidVersion = "androidVersion";
		/// <summary>
		/// The value is just the field name; nothing here reads or converts it.
		/// </summary>
		public const string fieldMatchForcePseudoNetworkFactor = "matchForcePseudoNetworkFactor";
		//DeviceLoggined
		public const string fieldDeviceLogginedDeviceId = "deviceId";
		//MatchInvite
		public const string fieldPartyInviteCreatorName = "creatorName";
		public const string fieldPartyInviteJoinerId = "joinerId";
		public const string fieldPartyInviteRoomName = "roomName";
		public const string fieldPartyInviteServer = "server";
		public const string fieldPartyInviteSendTime = "sendTime";
		//PlayerStatus
		public const string fieldPlayerStatusPlayerStatus = "playerStatus";
		public const string fieldPlayerStatusUpdateTime = "updateTime";
		//PlayerInfo
		public const string fieldPlayerInfoName = "name";
		public const string fieldPlayerInfoEmail = "email";
		public const string fieldPlayerInfoRating = "rating";
		public const string fieldPlayerInfoLevel = "level";
		//Friends
		public const string fieldFriendsIdOne = "idOne";
		public const string fieldFriendsIdTwo = "idTwo";
		//FriendInvite
		public const string fieldFriendInviteStatus = "status";
		public const string fieldFriendInviteSender = "sender";
		/// <summary>
		/// Used as it stands by indexFriendInviteReceiver below.
		/// </summary>
		public const string fielsFriendInviteReceiver = "receiver";
		public const string fieldFriendInviteTime = "time";

		#endregion

		#region Field Key for Index
		//MatchInvite
		public const string indexPartyInviteJoinerId = fieldPartyInviteJoinerId;
		//PlayerInfo
		public const string indexPlayerInfoEmail = fieldPlayerInfoEmail;
		/// <summary>
		/// PlayerInfo is indexed on both email and rating. Email values are stored lowercased by
		/// ZPlayerIoDbUtility.
		/// </summary>
		public const string indexPlayerInfoRating = fieldPlayerInfoRating;
		//Friends
		public const string indexFriendsIdOne = fieldFriendsIdOne;
		public const string indexFriendsIdTwo = fieldFriendsIdTwo;
		//FriendInvite
		public const string indexFriendInviteSender = fieldFriendInviteSender;
		public const string indexFriendInviteReceiver = fielsFriendInviteReceiver;
		#endregion

	}
}
