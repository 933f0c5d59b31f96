/*
 * Converts player and room data to and from Photon Hashtables keyed by byte enum values.
 * SerializePlayerInfo and DeserializePlayerInfo mirror each other field by field. The Pack and
 * Unpack methods nest a result under one key of a larger container, and the dictionary variants
 * map int slot numbers to per-player tables. The room info extensions read back the keys that
 * CreateRoomProperties writes.
 */
using System.Collections;
using System.Collections.Generic;

using SyviLia.Photon;

using JalriNor;
using JalriNor.Data;
using JalriNor.DotNet;
using FF.Utility;
using JalriNor.Photon;

namespace SyviLia.Photon
{
	internal static class ZPhotonRoomInfoExt
	{
		public static ZPhotonExRoomState? GetRoomState(this ZPhotonRoomInfo roomInfo)
		{
			// Reads the same key that CreateRoomProperties fills from roomState.ToInt().
			var roomState = roomInfo.data.TryGetEnumAsInt<ZPhotonExRoomState>((byte)ZPhotonExKeyRoom.RoomState);
			return roomState;
		}
		
		public static NorroRel.ZGpModeType? GetGpModeType(this ZPhotonRoomInfo roomInfo)
		{
			var mode = roomInfo.data.TryGetEnumAsInt<NorroRel.ZGpModeType>((byte)ZPhotonExKeyRoom.ModeType);
			return mode;
		}
		
		public static int? GetGrade(this ZPhotonRoomInfo roomInfo)
		{
			// Asks for int? with null as the fallback, reading the plain int that
			// CreateRoomProperties stores under Grade.
			int? grade = ZPhotonUtility.TryGetDataField<int?>((Hashtable)roomInfo.data, (byte)ZPhotonExKeyRoom.Grade, null);
			return grade;
		}
	}
}

namespace SyviLia.Photon
{
	internal static class ZPhotonExUtility
	{
		/// <summary>
		/// Reads the same keys that SerializePlayerInfo writes; characterType travels as an int and
		/// is cast back to the enum here.
		/// </summary>
		public static ZPhotonPlayerInfo DeserializePlayerInfo(Hashtable container)
		{
			ZPhotonPlayerInfo info = new ZPhotonPlayerInfo();
			info.slotMasterNr = container.GetDataField<int>((byte)ZPhotonExKeyPlayer.SlotMasterNr);
			info.characterType = (NorroRel.ZCharacterType)container.GetDataField<int>((byte)ZPhotonExKeyPlayer.CharaType);
			info.playerId = container.GetDataField<string>((byte)ZPhotonExKeyPlayer.PlayerId);
			info.playerName = container.GetDataField<string>((byte)ZPhotonExKeyPlayer.PlayerName);
			info.rating = container.GetDataField<int>((byte)ZPhotonExKeyPlayer.PlayerRating);
			info.valor = container.GetDataField<int>((byte)ZPhotonExKeyPlayer.PlayerValor);
			info.skills = container.GetDataArray<string>((byte)ZPhotonExKeyPlayer.Skills);
			info.boost = container.GetDataField<string>((byte)ZPhotonExKeyPlayer.Boosts);
			// Trait data travels as a string produced by ZSection.Serialize and is rebuilt with
			// CreateFromJson.
			string traitData = container.GetDataField<string>((byte)ZPhotonExKeyPlayer.TraitData);
			info.traitData = ZSection.CreateFromJson(traitData);
			info.isBoostingXp = container.GetDataField<bool>((byte)ZPhotonExKeyPlayer.IsBoostingXp);
			info.winCountDuringDay = container.GetDataField<int>((byte)ZPhotonExKeyPlayer.WinCountDuringDay);
			return info;
		}
		
		/// <summary>
		/// Builds a new table on every call, one entry per player field.
		/// </summary>
		public static Hashtable SerializePlayerInfo(ZPhotonPlayerInfo playerInfo)
		{
			Hashtable container = new Hashtable();
			container[(byte)ZPhotonExKeyPlayer.SlotMasterNr] = playerInfo.slotMasterNr;
			container[(byte)ZPhotonExKeyPlayer.CharaType] = (int)playerInfo.characterType;
			container[(byte)ZPhotonExKeyPlayer.PlayerId] = playerInfo.playerId;
			container[(byte)ZPhotonExKeyPlayer.PlayerName] = playerInfo.playerName;
			container[(byte)ZPhotonExKeyPlayer.PlayerRating] = playerInfo.rating;
			container[(byte)ZPhotonExKeyPlayer.PlayerValor] = playerInfo.valor;
			container[(byte)ZPhotonExKeyPlayer.Skills] = playerInfo.skills;
			container[(byte)ZPhotonExKeyPlayer.Boosts] = playerInfo.boost;
			// traitData must not be null, since Serialize is called on it.
			container[(byte)ZPhotonExKeyPlayer.TraitData] = playerInfo.traitData.Serialize();
			container[(byte)ZPhotonExKeyPlayer.IsBoostingXp] = playerInfo.isBoostingXp;
			container[(byte)ZPhotonExKeyPlayer.WinCountDuringDay] = playerInfo.winCountDuringDay;
			return container;
		}
		
		/// <summary>
		/// Overwrites any value already stored under the PlayerInfo key; UnpackPlayerInfo reads
		/// that same key back.
		/// </summary>
		public static void PackPlayerInfo(ZPhotonPlayerInfo playerInfo, Hashtable container)
		{
			container[(byte)ZPhotonExKeyTeamWar.PlayerInfo] = SerializePlayerInfo(playerInfo);
		}
		
		public static ZPhotonPlayerInfo UnpackPlayerInfo(Hashtable container)
		{
			ZPhotonPlayerInfo playerInfo = DeserializePlayerInfo((Hashtable)container[(byte)ZPhotonExKeyTeamWar.PlayerInfo]);
			return playerInfo;
		}
		
		public static Dictionary<int, ZPhotonPlayerInfo> DeserializeDictPlayerInfo(Hashtable container)
		{
			Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo = new Dictionary<int, ZPhotonPlayerInfo>();
			
			foreach (DictionaryEntry entry in container)
			{
				// Keys must be boxed ints, as SerializeDictPlayerInfo writes them; a key of any
				// other type, such as a byte, makes this unboxing throw InvalidCastException.
				var slotNr = (int)entry.Key;
				var container1 = (Hashtable)entry.Value;
				var playerInfo = DeserializePlayerInfo(container1);
				dictPlayersInfo[slotNr] = playerInfo;
			}
			
			return dictPlayersInfo;
		}
			
		/// <summary>
		/// Keys are the int slot numbers rather than bytes, which is the form
		/// DeserializeDictPlayerInfo unboxes.
		/// </summary>
		public static Hashtable SerializeDictPlayerInfo(Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo)
		{
			Hashtable container = new Hashtable();
			
			foreach (var entry in dictPlayersInfo)
			{
				container[entry.Key] = SerializePlayerInfo(entry.Value);
			}
			
			return container;
		}
		
		public static Dictionary<int, ZPhotonPlayerInfo> UnpackSlotToPlayerDict(Hashtable container)
		{
			Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo = 
				DeserializeDictPlayerInfo((Hashtable)container[(byte)ZPhotonExKeyTeamWar.SlotProperties]);
			return dictPlayersInfo;
		}
		
		/// <summary>
		/// Stores the table under SlotProperties, the key that UnpackSlotToPlayerDict reads.
		/// </summary>
		public static void PackSlotToPlayerDict(Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo, Hashtable container)
		{
			container[(byte)ZPhotonExKeyTeamWar.SlotProperties] = SerializeDictPlayerInfo(dictPlayersInfo);
		}
		
		/// <summary>
		/// Enums are stored as ints via ToInt so that the TryGetEnumAsInt extensions above can read
		/// them back.
		/// </summary>
		public static Hashtable CreateRoomProperties(ZPhotonExRoomState roomState, NorroRel.ZGpModeType modeType, int playerGrade)
		{
			Hashtable container = new Hashtable();
			
			container[(byte)ZPhotonExKeyRoom.RoomState] = roomState.ToInt();
			container[(byte)ZPhotonExKeyRoom.ModeType] = modeType.ToInt();
			container[(byte)ZPhotonExKeyRoom.Grade] = playerGrade;
			
			return container;
		}
	}
}
