/*
 * Party module for a player who joined another player's room. Setup stores the assigned slot,
 * client number and room name, loads every party slot from the creator's data and activates the
 * module. While active, full slot broadcasts replace the party's slots, and a leave event from
 * client number 1 shows an alert and cancels the party. Changes to the local slot are sent back to
 * the creator.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using NorroRel;
using TalmeTro;
using TalmeTro.PartyInvite;
using JalriNor.Global;
using JalriNor.Photon;
using JalriNor.Skeleton;
using System.Collections;
using Hashtable = System.Collections.Hashtable;
internal class ZGDfiMatchMasterModulePartyJoiner : ZGDfiMatchMasterModuleParty
{
	private const int _creatorClientNr = 1;

	private ZPartyInvite _invite;

	public ZGDfiMatchMasterModulePartyJoiner()
	{
	}

	protected override void DoAwake()
	{
		base.DoAwake();
		this.isCreator = false;
	}

	public override void SetupGpConfig(ZGpConfig gpConfig)
	{
	}

	protected override void DoActivate()
	{
		ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.eventReceiveEvent += this.OnReceiveEvent;
	}

	protected override void DoDeactivate()
	{
		ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.eventReceiveEvent -= this.OnReceiveEvent;
	}

	protected override void DoChangeSlotParam(int slotIndex, string key, object objValue)
	{
		// Only edits to the local slot are sent, and only once the module is activated.
		if (this.isActivated && slotIndex == this.localSlotIndex)
		{
			this.SyncLocalSlot();
		}
	}

	public ZPartyInvite invite
	{
		get
		{
			return this._invite;
		}
	}

	public void Setup(int localSlotIndex, int localClientNr, string roomName, Hashtable partySlotsData)
	{
		this.localSlotIndex = localSlotIndex;
		this.localClientNr = localClientNr;
		this.roomName = roomName;
		// Passes no slot indexes here, while later broadcasts pass the local slot index.
		AllSlotsFromHashtable(partySlotsData, new int[0]);
		this.Activate();
	}

	private void OnReceiveEvent(EventData eventData)
	{
		byte code = eventData.Code;
		if (code != 85)
		{
			if (code == 254)
			{
				int clientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);
				if (clientNr == 1)
				{
					new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_match_failed"), TalmeTro.ZLocUtility.String("alert_view_message_party_disconnect_creator"), -1, true, true, new ZGDfiLocalizedString[]
					{
						TalmeTro.ZLocUtility.String("menu_btn_ok")
					}).Begin();
					this.CancelParty();
				}
			}
		}
		else
		{
			Hashtable parametersData = ZPhotonUtility.GetParametersData(eventData.Parameters);
			Hashtable partyData = ZPhotonUtility.GetDataField<Hashtable>(parametersData, 170);
			this.AllSlotsFromHashtable(partyData, new int[]
			{
				this.localSlotIndex
			});
		}
	}

	private void SyncLocalSlot()
	{
		// Sends only the local slot and its index; the creator applies it only if that index is
		// the one it assigned to this client.
		Hashtable eventData = new Hashtable();
		eventData[(byte)171] = this.SlotToHashtable(this.localSlotIndex);
		eventData[(byte)173] = this.localSlotIndex;
		new ZPhotonJobEventRaise(86, eventData, true, null).Begin();
	}
}
