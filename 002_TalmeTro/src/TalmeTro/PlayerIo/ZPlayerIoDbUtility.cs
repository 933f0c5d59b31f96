/*
 * Builds BigDB object keys and copies party invites and player info to and from DatabaseObjects,
 * using the field names in ZPlayerIoKey. Keys are lowercased so that lookups do not depend on
 * letter case.
 */
using System;
using TalmeTro.PartyInvite;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public static class ZPlayerIoDbUtility
	{
		public static string PartyInviteToKey(ZPartyInvite invite)
		{
			// For example, creator "Bo Ko" and joiner "x@y" give "Invite_bo_ko_x_y". A null
			// creator name or joiner id throws inside NormalizeKey.
			string key = string.Format("Invite_{0}_{1}", NormalizeKey(invite.creatorName), NormalizeKey(invite.joinerId));
			return key;
		}
		public static void PartyInviteToDbObject(ZPartyInvite invite, DatabaseObject outDbObject)
		{
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteCreatorName, invite.creatorName);
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteJoinerId, invite.joinerId);
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteRoomName, invite.roomName);
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteServer, invite.serverAddress);
			outDbObject.Set(ZPlayerIoKey.fieldPartyInviteSendTime, invite.sendTime);
		}
		public static ZPartyInvite PartyInviteFromDbObject(DatabaseObject dbObject)
		{
			return new ZPartyInvite() {
				creatorName = dbObject.GetString(ZPlayerIoKey.fieldPartyInviteCreatorName)
				, joinerId = dbObject.GetString(ZPlayerIoKey.fieldPartyInviteJoinerId)
				, roomName = dbObject.GetString(ZPlayerIoKey.fieldPartyInviteRoomName)
				, serverAddress = dbObject.GetString(ZPlayerIoKey.fieldPartyInviteServer)
				, sendTime = dbObject.GetDateTime(ZPlayerIoKey.fieldPartyInviteSendTime)
			};
		}
		
		public static ZPlayerInfo PlayerInfoFromDbObject(DatabaseObject dbObject)
		{
			return new ZPlayerInfo() {
				name = dbObject.GetString(ZPlayerIoKey.fieldPlayerInfoName)
				, email = dbObject.GetString(ZPlayerIoKey.fieldPlayerInfoEmail)
				, rating = dbObject.GetInt(ZPlayerIoKey.fieldPlayerInfoRating)
				, level = dbObject.GetInt(ZPlayerIoKey.fieldPlayerInfoLevel)
				
			};
		}

		public static void PlayerInfoToDbObject(ZPlayerInfo playerInfo, DatabaseObject dbObject)
		{
			dbObject.Set(ZPlayerIoKey.fieldPlayerInfoName, playerInfo.name);
			// The email is stored lowercased, so lookups on the email index must lowercase the
			// value too. A null email throws here.
			dbObject.Set(ZPlayerIoKey.fieldPlayerInfoEmail, playerInfo.email.ToLower());
			dbObject.Set(ZPlayerIoKey.fieldPlayerInfoRating, playerInfo.rating);
			dbObject.Set(ZPlayerIoKey.fieldPlayerInfoLevel, playerInfo.level);
		}
		
		/// <summary>
		/// Friend invites use the same key format as friendships, keyed by the same pair of ids.
		/// </summary>
		public static string KeyTableFriendInvite(string playerIdOne, string playeridTwo)
		{
			return KeyTableFriends(playerIdOne, playeridTwo);
		}
		/// <summary>
		/// The key depends on order: ("A","B") gives "a_b" but ("B","A") gives "b_a", so callers
		/// must pass the ids in the same order every time.
		/// </summary>
		public static string KeyTableFriends(string playerIdOne, string playerIdTwo)
		{
			playerIdOne = playerIdOne.ToLower();
			playerIdTwo = playerIdTwo.ToLower();
			
			return playerIdOne + "_" + playerIdTwo;
		}

		#region Utilities
		/// <summary>
		/// Lowercases the text, turns '@' and spaces into '_', and keeps at most 20 characters, so
		/// two long names that share their first 20 normalized characters produce the same key.
		/// </summary>
		private static string NormalizeKey(string str)
		{
			string key = str.ToLower();
			key = key.Replace("@", "_");
			key = key.Replace(" ", "_");
			int length = Math.Min(key.Length, 20);
			key = key.Substring(0, length);
			return key;
		}
		#endregion
	}
}
