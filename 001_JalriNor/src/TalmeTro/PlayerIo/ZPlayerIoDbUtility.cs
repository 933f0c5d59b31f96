/*
 * Defines the BigDB table, field and index names the client uses, and converts party invites and
 * player info between game objects and DatabaseObject fields. The key builders lowercase their
 * inputs, so the same ids in a different letter case map to the same object key. Invite keys also
 * pass through NormalizeKey, which rewrites some characters and shortens each part. Each To/From
 * pair reads and writes the same field names, so a field added on one side must also be added on
 * the other.
 */
using System;
using TalmeTro;
using TalmeTro.PartyInvite;
using TalmeTro.PlayerIo;
using PlayerIOClient;
using ZGStandard;

namespace TalmeTro.PlayerIo
{
	/// <summary>
	/// Each index constant holds the same string as the field it covers, so within this class an
	/// index name and its field name match.
	/// </summary>
	public class ZPlayerIoKey
	{
        public const string tableApp = "App";
        public const string objectAppSettings = "settings";
        public const string fieldDefaultVersion = "version";
        public const string fieldIosVersion = "iosVersion";
        public const string fieldAndroidVersion = "androidVersion";
        public const string fieldMatchForcePseudoNetworkFactor = "matchForcePseudoNetworkFactor";

		public const string tableDeviceLoggined = "DeviceLoggined";
		public const string fieldDeviceLogginedDeviceId = "deviceId";

		public const string tablePartyInvite = "MatchInvite";
		public const string fieldPartyInviteCreatorName = "creatorName";
		public const string fieldPartyInviteJoinerId = "joinerId";
		public const string fieldPartyInviteRoomName = "roomName";
		public const string fieldPartyInviteServer = "server";
		public const string fieldPartyInviteSendTime = "sendTime";

		public const string indexPartyInviteJoinerId = "joinerId";

		public const string tablePlayerStatus = "PlayerStatus";
		public const string fieldPlayerStatusPlayerStatus = "playerStatus";
		public const string fieldPlayerStatusUpdateTime = "updateTime";

		public const string tablePlayerInfo = "PlayerInfo";
		public const string fieldPlayerInfoName = "name";
		public const string fieldPlayerInfoEmail = "email";
		public const string fieldPlayerInfoRating = "rating";
		public const string fieldPlayerInfoLevel = "level";

		public const string indexPlayerInfoEmail = "email";
		public const string indexPlayerInfoRating = "rating";


		public const string tableFriends = "Friends";
		public const string fieldFriendsIdOne = "idOne";
		public const string fieldFriendsIdTwo = "idTwo";


		public const string indexFriendsIdOne = "idOne";
		public const string indexFriendsIdTwo = "idTwo";


		public const string tableFriendInvite = "FriendInvite";

		public const string fieldFriendInviteStatus = "status";
		public const string fieldFriendInviteSender = "sender";
		public const string fielsFriendInviteReceiver = "receiver";
		public const string fieldFriendInviteTime = "time";

		public const string indexFriendInviteSender = "sender";
		public const string indexFriendInviteReceiver = "receiver";

		public const string tableProfileAch = "ProfileAch";
		public const string tableProfileLeague = "ProfileLeague";

	}

	/// <summary>
    /// PlayerIo関連のデータ変換ユーティリティ
    /// </summary>
	public static class ZPlayerIoDbUtility 
	{
		/// <summary>
		/// Builds "Invite_{creator}_{joiner}" from the normalized names. For example, creator "Ann
		/// Lee" and joiner "Bob@Mail" give "Invite_ann_lee_bob_mail". Each part is cut to 20
		/// characters, so two names that share their first 20 normalized characters produce the
		/// same key.
		/// </summary>
		public static string PartyInviteToKey(ZPartyInvite invite)
		{
			string key = string.Format("Invite_{0}_{1}", NormalizeKey(invite.creatorName), NormalizeKey(invite.joinerId));
			return key;
		}

		/// <summary>
		/// Writes the five invite fields onto the supplied object without saving it; serverAddress
		/// is stored under the field named server.
		/// </summary>
		public static void PartyInviteToDbObject(ZPartyInvite invite, DatabaseObject outDbObject)
		{
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteCreatorName, invite.creatorName);
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteJoinerId, invite.joinerId);
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteRoomName, invite.roomName);
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteServer, invite.serverAddress);
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteSendTime, invite.sendTime);
		}

		/// <summary>
		/// Reverses PartyInviteToDbObject field for field, reading sendTime back as a DateTime.
		/// </summary>
		public static ZPartyInvite PartyInviteFromDbObject(DatabaseObject dbObject)
		{
			ZPartyInvite invite = new ZPartyInvite()
			{
				creatorName = dbObject.GetString(ZPlayerIoKey.fieldPartyInviteCreatorName),
				joinerId = dbObject.GetString(ZPlayerIoKey.fieldPartyInviteJoinerId),
				roomName = dbObject.GetString(ZPlayerIoKey.fieldPartyInviteRoomName),
				serverAddress = dbObject.GetString(ZPlayerIoKey.fieldPartyInviteServer),
				sendTime = dbObject.GetDateTime(ZPlayerIoKey.fieldPartyInviteSendTime),
			};
			return invite;
		}

		/// <summary>
		/// Reads rating and level as integers; the email comes back in lowercase, because
		/// PlayerInfoToDbObject writes it that way.
		/// </summary>
		public static ZPlayerInfo PlayerInfoFromDbObject(DatabaseObject dbObject)
		{
			ZPlayerInfo playerInfo = new ZPlayerInfo()
			{
				name = dbObject.GetString(ZPlayerIoKey.fieldPlayerInfoName),
				email = dbObject.GetString(ZPlayerIoKey.fieldPlayerInfoEmail),
				rating = dbObject.GetInt(ZPlayerIoKey.fieldPlayerInfoRating),
				level = dbObject.GetInt(ZPlayerIoKey.fieldPlayerInfoLevel),
			};
			return playerInfo;
		}

		public static void PlayerInfoToDbObject(ZPlayerInfo playerInfo, DatabaseObject dbObject)
		{
			dbObject.Set(ZPlayerIoKey.fieldPlayerInfoName, playerInfo.name);
			// Email is stored in lowercase, so the email index holds only lowercase values and a
			// lookup by email has to lowercase its input to match. A null email throws here.
			dbObject.Set(ZPlayerIoKey.fieldPlayerInfoEmail, playerInfo.email.ToLower());
			dbObject.Set(ZPlayerIoKey.fieldPlayerInfoRating, playerInfo.rating);
			dbObject.Set(ZPlayerIoKey.fieldPlayerInfoLevel, playerInfo.level);
		}

		/// <summary>
		/// Friend invites use the same key format as friendships, so an invite and a friendship
		/// between the same ordered pair of ids share one key.
		/// </summary>
		public static string KeyTableFriendInvite(string playerIdOne, string playeridTwo)
		{
			return KeyTableFriends(playerIdOne, playeridTwo);
		}

		/// <summary>
		/// Joins the lowercased ids with an underscore in the order given. ("Ann", "bob") gives
		/// "ann_bob" but ("bob", "Ann") gives "bob_ann", so callers must pass the ids in a
		/// consistent order.
		/// </summary>
		public static string KeyTableFriends(string playerIdOne, string playerIdTwo)
		{
			playerIdOne = playerIdOne.ToLower();
			playerIdTwo = playerIdTwo.ToLower();
			return playerIdOne + "_" + playerIdTwo;
		}

		/// <summary>
		/// Lowercases the string, turns @ and spaces into underscores, then keeps at most the first
		/// 20 characters.
		/// </summary>
		private static string NormalizeKey(string str)
		{
			string normalized = str.ToLower();
			normalized = normalized.Replace("@", "_");
			normalized = normalized.Replace(" ", "_");
			// Math.Min keeps Substring from throwing on short strings; a 7-character name is kept
			// whole, while a 30-character one is cut to 20.
			int sLength = Math.Min(normalized.Length, 20);
			normalized = normalized.Substring(0, sLength);
			return normalized;
		}
	}
}
