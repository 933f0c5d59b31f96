/*
 * Party module for the hosting player. It holds slot 0, creates a Photon room when the first
 * friend is invited, and then sends invites through a party-invite job. While activated, it
 * listens for Photon events: it admits invited players, accepts slot updates from joined clients
 * and clears the slots of clients that leave. After each change it broadcasts all slots with event
 * 85. Two maps link a joined client number to a player id, and a player id to its slot index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using SyviLia.Photon;
using NorroRel;
using TalmeTro;
using TalmeTro.PartyInvite;
using JalriNor;
using JalriNor.Global;
using JalriNor.Photon;
using JalriNor.Skeleton;
using Hashtable = System.Collections.Hashtable;

internal class ZGDfiMatchMasterModulePartyCreator : ZGDfiMatchMasterModuleParty
{
	private bool _isConnectedToRoom;

	private string _serverAddress;

	private Dictionary<string, int> _playerIdToSlotIndex = new Dictionary<string, int>();

	private Dictionary<int, string> _clientNrToPlayerId = new Dictionary<int, string>();

	public ZGDfiMatchMasterModulePartyCreator()
	{
	}

	protected override void DoAwake()
	{
		base.DoAwake();
		// The creator always occupies slot 0 and starts there in the InMenu state.
		this.isCreator = true;
		this.localSlotIndex = 0;
		base.SetSlotState(this.localSlotIndex, ZGDfiMatchMasterModuleParty.SlotState.InMenu);
	}

	public override void SetupGpConfig(ZGpConfig gpConfig)
	{
	}

	protected override void DoActivate()
	{
		ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.matchType = ZGDfiMatchMaster.MatchType.FfaOnlinePartyCreator;
		base.ChangeSlotParam(this.localSlotIndex, ZGDfiMatchMasterModuleParty.SlotParamKey.playerId, ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId);
		base.ChangeSlotParam(this.localSlotIndex, ZGDfiMatchMasterModuleParty.SlotParamKey.playerName, ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name);
		// Subscribed here and removed in DoDeactivate; the two must stay paired so the handler is
		// neither left attached nor added twice.
		ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.eventReceiveEvent += this.OnReceiveEvent;
	}

	protected override void DoDeactivate()
	{
		ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.eventReceiveEvent -= this.OnReceiveEvent;
	}

	protected override void DoChangeSlotParam(int slotIndex, string key, object objValue)
	{
		// Edits to other slots do not broadcast from here.
		if (this.isActivated && slotIndex == this.localSlotIndex)
		{
			this.SyncAllSlots();
		}
	}

	private bool isConnectedToRoom
	{
		get
		{
			return this._isConnectedToRoom;
		}
	}

	public IEnumerable<int> otherClientNrs
	{
		get
		{
			return this._clientNrToPlayerId.Keys;
		}
	}

	public void InviteFriend(ZGDfiMenuDataPlayer friend, int slotIndex)
	{
		base.StartCoroutine(this.CoInviteFriend(friend, slotIndex));
	}

	private IEnumerator CoInviteFriend(ZGDfiMenuDataPlayer friend, int slotIndex)
	{
		// Creates the room on the first invite, or again after a failed attempt; later invites
		// reuse it.
		if (!this._isConnectedToRoom)
		{
			ZGDfiJobShowActivity jobActivity = new ZGDfiJobShowActivity(TalmeTro.ZLocUtility.String("activity_view_message_match_invite_friend"), true, null);
			jobActivity.Begin();
			string freeRoomName = ZPhotonUtility.GetFreeRoomName();
			Hashtable roomProperties = ZPhotonExUtility.CreateRoomProperties(SyviLia.Photon.ZPhotonExRoomState.PartySetup, ZGpModeType.Ffa, 5);
			ZPhotonJobRoomCreate jobRoomCreate = new ZPhotonJobRoomCreate(freeRoomName, 4, true, true, null, roomProperties);
			jobRoomCreate.Begin();
			while (!jobRoomCreate.isFetched)
			{
				yield return null;
			}
			jobActivity.ForceFetch(true);
			if (jobRoomCreate.ans.isSuccessful)
			{
				this._isConnectedToRoom = true;
				this._serverAddress = jobRoomCreate.ans.gameServerAddress;
				this.roomName = freeRoomName;
				this.localClientNr = jobRoomCreate.ans.localClientNr;
				// Room details are stored before Activate, which subscribes the event handler.
				this.Activate();
			}
		}
		if (!this._isConnectedToRoom)
		{
			ZDebug.Warning(true, new object[]
			{
				"Could not send invite, is not connected to a room"
			});
		}
		else
		{
			// The deadline is taken before the invite is sent, and the slot is checked only once
			// it has passed.
			ZTime.TimePoint sendTimePoint = ZTime.CreateTimePointReal(30f);
			DateTime sendTime = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
			base.SetSlotState(slotIndex, ZGDfiMatchMasterModuleParty.SlotState.Invited);
			base.ChangeSlotParam(slotIndex, ZGDfiMatchMasterModuleParty.SlotParamKey.playerId, friend.friendId);
			base.ChangeSlotParam(slotIndex, ZGDfiMatchMasterModuleParty.SlotParamKey.playerName, friend.friendName);
			// The send time marks this invite on the slot, so the timeout check below can tell
			// whether the slot still holds the same invite.
			base.ChangeSlotParam(slotIndex, ZGDfiMatchMasterModuleParty.SlotParamKey.sendTime, sendTime.ToString());
			this._playerIdToSlotIndex[friend.friendId] = slotIndex;
			// Undoes the invite: clears the slot, forgets the player id and rebroadcasts all
			// slots.
			Action<string> funcClearOnError = delegate(string errorMessage)
			{
				this.ClearSlotParamSet(slotIndex);
				this._playerIdToSlotIndex.Remove(friend.friendId);
				this.SyncAllSlots();
			};
			ZPartyInviteJobSend jobInviteSend = new ZPartyInviteJobSend(new ZPartyInvite
			{
				creatorName = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name,
				joinerId = friend.friendId,
				roomName = this.roomName,
				serverAddress = this._serverAddress,
				sendTime = sendTime
			});
			jobInviteSend.Begin();
			while (!jobInviteSend.isFetched)
			{
				yield return null;
			}
			if (!jobInviteSend.ans.isSuccessful)
			{
				funcClearOnError("Could not send invite");
			}
			else
			{
				while (sendTimePoint.isInFuture)
				{
					yield return null;
				}
				if (base.GetSlotState(slotIndex) == ZGDfiMatchMasterModuleParty.SlotState.Invited)
				{
					string strSlotSendTime = base.GetSlotParam<string>(slotIndex, ZGDfiMatchMasterModuleParty.SlotParamKey.sendTime);
					// If the slot was re-invited, its stored send time differs: an invite at T1
					// followed by one at T2 leaves T2 on the slot, so the T1 coroutine does
					// nothing.
					bool isTimeout = strSlotSendTime.Equals(sendTime.ToString());
					if (isTimeout)
					{
						funcClearOnError("Wait join request timeout");
					}
				}
			}
		}
		yield break;
	}

	private void OnReceiveEvent(EventData eventData)
	{
		byte code = eventData.Code;
		if (code != 81)
		{
			if (code != 86)
			{
				if (code == 254)
				{
					// For a known client that leaves, its player id mapping is always dropped.
					// When its slot is not already Empty, the slot and the client mapping are also
					// cleared and all slots are rebroadcast.
					int clientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);
					if (this._clientNrToPlayerId.ContainsKey(clientNr))
					{
						string playerId = this._clientNrToPlayerId[clientNr];
						int slotIndex = this._playerIdToSlotIndex[playerId];
						if (base.GetSlotState(slotIndex) != ZGDfiMatchMasterModuleParty.SlotState.Empty)
						{
							base.ClearSlotParamSet(slotIndex);
							this._clientNrToPlayerId.Remove(clientNr);
							this.SyncAllSlots();
						}
						this._playerIdToSlotIndex.Remove(playerId);
					}
				}
			}
			else
			{
				int senderClientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);
				Hashtable parametersData = ZPhotonUtility.GetParametersData(eventData.Parameters);
				int slotIndex2 = ZPhotonUtility.GetDataField<int>(parametersData, 173);
				string senderPlayerId;
				int senderSlotIndex;
				// A slot update is applied only when the sender's client number maps to a player
				// whose slot matches the slot index in the payload; updates for any other slot are
				// ignored.
				if (this._clientNrToPlayerId.TryGetValue(senderClientNr, out senderPlayerId) && this._playerIdToSlotIndex.TryGetValue(senderPlayerId, out senderSlotIndex) && senderSlotIndex == slotIndex2)
				{
					Hashtable slotData = ZPhotonUtility.GetDataField<Hashtable>(parametersData, 171);
					base.SlotFromHashtable(slotIndex2, slotData);
					this.SyncAllSlots();
				}
			}
		}
		else
		{
			int clientNr2 = ZPhotonUtility.GetClientNr(eventData.Parameters);
			Hashtable parametersData2 = ZPhotonUtility.GetParametersData(eventData.Parameters);
			string playerId2 = ZPhotonUtility.GetDataField<string>(parametersData2, 172);
			// A join request is honoured only for an invited player id whose slot is still
			// Invited, so a cleared or timed-out invite is refused.
			if (this._playerIdToSlotIndex.ContainsKey(playerId2))
			{
				int slotIndex3 = this._playerIdToSlotIndex[playerId2];
				if (base.GetSlotState(slotIndex3) == ZGDfiMatchMasterModuleParty.SlotState.Invited)
				{
					base.SetSlotState(slotIndex3, ZGDfiMatchMasterModuleParty.SlotState.InMenu);
					this._clientNrToPlayerId[clientNr2] = playerId2;
					Hashtable dataAllSlots = new Hashtable();
					// The reply carries every slot plus the joiner's assigned slot index, and then
					// every client gets the full slot broadcast.
					dataAllSlots[(byte)170] = this.AllSlotsToHashtable();
					dataAllSlots[(byte)173] = slotIndex3;
					new ZPhotonJobEventRaise(82, dataAllSlots, true, null).Begin();
					this.SyncAllSlots();
				}
			}
		}
	}

	private void SyncAllSlots()
	{
		Hashtable eventData = new Hashtable();
		eventData[(byte)170] = this.AllSlotsToHashtable();
		new ZPhotonJobEventRaise(85, eventData, true, null).Begin();
	}
}
