/*
 * Connects the gameplay modules to the Photon room. Awake subscribes to the shared Photon
 * manager's event and status callbacks, and OnDestroy removes those subscriptions. Incoming events
 * first go to handlers registered under a context string, then to a switch on the event code. That
 * switch handles joins, registrations, leaves and match end by building or removing players
 * through the staff module. The room master hands out slot indices, reserving each one while its
 * join job runs. A small State value keeps the coroutines apart: end game, lost connection, all
 * opponents gone and master reselection. Setup must run before any event arrives, because the
 * connected-players dictionary comes from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using JalriNor;
using JalriNor.Photon;
using JalriNor.Skeleton;
using SyviLia.Photon;
using Hashtable = System.Collections.Hashtable;

internal class ZGDfiGpModuleNetwork : ZGDfiGpModule, ZGDfiIEgHandler {

	//--------------------------------------------------------------------------
	enum State {

		/// <summary>
		/// Only Normal lets leave reactions, match-end handling and the master's end-game path
		/// start; every other state marks a coroutine in progress.
		/// </summary>
		Normal,
		MasterReselect,
		SelfDisconnect,
		EndingGame,
		AllOpponentsLeave

	}
	//======================================


	//--------------------------------------------------------------------------
	#region MEMBERS

	const byte _keyClientNr = 254;
	const byte _keyData = 245;
	const byte _keyClientEventContext = 100;

	/// <summary>
	/// Event codes matched in the switch of OnReceiveEvent and used when raising the match-end
	/// event.
	/// </summary>
	const byte _eventPlayerJoin = 255;
	const byte _eventPlayerRegistered = 67;
	const byte _eventPlayerLeave = 254;
	const byte _eventMatchEnded = 68;

	State _state = State.Normal;

	JalriNorPhotonManager _photonManager;

	[SerializeField]
	int _localClientNr;

	[SerializeField]
	int _roomMasterNr;

	/// <summary>
	/// Keyed by slot index; it has no initializer and is set by Setup, so it is null before Setup.
	/// </summary>
	Dictionary<int, ZPhotonPlayerInfo> _dictConnectedPlayersInfo;
	/// <summary>
	/// One multicast delegate per context string, built with Delegate.Combine and Delegate.Remove.
	/// </summary>
	Dictionary<string, Action<int, byte, Hashtable>> _dictClientEvents = new Dictionary<string,Action<int,byte,Hashtable>>();

	/// <summary>
	/// Slot indices promised to join jobs that have not finished, so two joins arriving close
	/// together get different slots.
	/// </summary>
	HashSet<int> _lockedSlotIndices = new HashSet<int>();

	/// <summary>
	/// Join jobs still running, kept so OnDestroy can cancel them.
	/// </summary>
	List<ZIPhotonJob> _listJobGameJoin = new List<ZIPhotonJob>();

	#endregion
	//======================================



	//--------------------------------------------------------------------------
	#region CALLBACKS

	void Awake() {

		_photonManager = ZScriptEgoist<JalriNorPhotonManager>.sharedInstance;
		_photonManager.eventReceiveEvent += OnReceiveEvent;
		_photonManager.eventStatusChange += OnPhotonStatusChange;
	}

	void OnDestroy() {

		_photonManager.eventReceiveEvent -= OnReceiveEvent;
		_photonManager.eventStatusChange -= OnPhotonStatusChange;

		foreach (ZIPhotonJob jIt in _listJobGameJoin) {
			jIt.eventFetch -= OngameJoinFetch;
			// The handler is removed before the forced fetch, so cancelling does not call
			// OngameJoinFetch on a module being destroyed.
			ZIJob dud = null;
			jIt.ForceFetch(ZPhotonAnsCode.OperationCancelled, ref dud);
		}
	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region INTERFACES

	protected override void DoEnd() {
		// Starts the disconnect job and returns without waiting for it.
		ZIPhotonJob jobDisconnect = new ZPhotonJobDisconnect();
		jobDisconnect.Begin();
	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region INTERFACE

	public int localClientNr {
		get { return _localClientNr; }
	}

	int roomMasterNr {
		get { return _roomMasterNr; }
	}

	public bool isRoomMaster {
		get { return _localClientNr == _roomMasterNr; }
	}

	ZGDfiGpModulePause gpModulePause {
		get { return gpController.GetModule<ZGDfiGpModulePause>(); }
	}

	ZGDfiGpModuleFfa gpModuleFfa {
		get { return gpController.GetModule<ZGDfiGpModuleFfa>(); }
	}

	ZGDfiGpModuleStaff gpModuleStaff {
		get { return gpController.GetModule<ZGDfiGpModuleStaff>(); }
	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region INTERFACE

	public void Setup(NorroRel.ZGpConfig.NetworkDef networkDef) {

		_localClientNr = networkDef.localClientNr;
		_roomMasterNr = networkDef.roomMasterNr;
		_dictConnectedPlayersInfo = networkDef.dictPlayersInfo;
	}

	public void AddClientEventHandler(string context, Action<int, byte, Hashtable> func) {

		if (!_dictClientEvents.ContainsKey(context)) {
			// Seeds a null entry so the Combine below has a key to read; Delegate.Combine(null, f)
			// yields f.
			_dictClientEvents[context] = null;
		}

		_dictClientEvents[context] = (Action<int, byte, Hashtable>)Delegate.Combine(_dictClientEvents[context], func);
	}

	public void RemoveClientEventHandler(string context, Action<int, byte, Hashtable> func) {
		// The dictionary indexer throws KeyNotFoundException for a context never added; removing
		// the last handler leaves null, which dispatch skips.
		_dictClientEvents[context] = (Action<int, byte, Hashtable>)Delegate.Remove(_dictClientEvents[context], func);
	}

	public ZGDfiActor FindActorBySlot(int slotIndex) {
		ZGDfiPlayer player = gpModuleStaff.GetPlayer(slotIndex);

		ZGDfiActor ret = player.actor;
		return ret;
	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region UTIL

	void OnReceiveEvent(EventData eventData) {
		byte code = eventData.Code;

		// A client event needs a client number plus a data table holding a context string; the
		// same event still goes through the code switch afterwards.
		if (eventData.Parameters.ContainsKey(_keyClientNr)) {
			int clientNr = (int)eventData.Parameters[_keyClientNr];
			Hashtable dataDef = null;

			if (eventData.Parameters.ContainsKey(_keyData)) {
				dataDef = (Hashtable)eventData.Parameters[_keyData];
			}

			if (dataDef != null && dataDef.ContainsKey(_keyClientEventContext)) {
				string context = (string)dataDef[_keyClientEventContext];

				Action<int, byte, Hashtable> func = null;
				if (_dictClientEvents.ContainsKey(context)) {
					func = _dictClientEvents[context];
				}

				if (func != null) {
					func(clientNr, code, dataDef);
				}
			}
		}

		switch (code) {
		case _eventPlayerJoin:
			int newClientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);

			// Only the room master picks a slot and runs the join job; other clients learn of the
			// player through the registered event.
			if (isRoomMaster) {
				int newSlotIndex = GetFreeSlotIndex();
				LockSlotIndex(newSlotIndex);
				
				ZIPhotonJob jobGameJoinMaster = new ZPhotonExJobGameJoinMaster(newClientNr, _localClientNr, newSlotIndex, _dictConnectedPlayersInfo, gpModuleFfa.arenaNum, gpModuleFfa.matchDuration);
				_listJobGameJoin.Add(jobGameJoinMaster);

				jobGameJoinMaster.eventFetch += OngameJoinFetch;
				jobGameJoinMaster.Begin();
			}
			break;
		case _eventPlayerRegistered:
			Hashtable data = ZPhotonUtility.GetParametersData(eventData.Parameters);
			// The registered event carries a slot-to-player map; each entry is built locally and
			// announced with its slot index.
			Dictionary<int, ZPhotonPlayerInfo> dictSlotPlayer = ZPhotonExUtility.UnpackSlotToPlayerDict(data);

			foreach (KeyValuePair<int,ZPhotonPlayerInfo> it0 in dictSlotPlayer) {
				int slotIndex = it0.Key;
				ZPhotonPlayerInfo playerInfo = it0.Value;

				ConnectSlot(slotIndex, playerInfo);

				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPlayerJoinTheMatch.Invoke(slotIndex, gpController.gpConfig);
			}

			break;
		case _eventPlayerLeave:
			// Leaves are ignored once the match is ending.
			if (_state != State.EndingGame) {
				int clientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);

				IEnumerable<int> slotIndices = GetSlotIndicesForClientNr(clientNr);
				foreach (int sIt in slotIndices) {
					DisconnectSlot(sIt);

					ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPlayerLeftTheMatch.Invoke(sIt, gpController.gpConfig);
				}

				// With one slot left, everyone else has gone; e.g. three slots with the master
				// leaving leaves two, so master reselection runs instead.
				if (_state == State.Normal) {
					if (_dictConnectedPlayersInfo.Count == 1) {
						StartCoroutine(CoHandleAllOpponentsLeave());
					} else if (clientNr == roomMasterNr) {
						StartCoroutine(CoMasterReselect());
					}
				}
			}
			break;
		case _eventMatchEnded:
			if (_state == State.Normal) {
				// Set before anything else, so a repeated match-end event and any later leaves are
				// ignored.
				_state = State.EndingGame;

				Hashtable data1 = ZPhotonUtility.GetParametersData(eventData.Parameters);
				ZGDfiEgContext.FfaDef egContextDef = ZPhotonUtility.LazyDeserialize<ZGDfiEgContext.FfaDef>(data1);

				ZGDfiEgContext egContext = new ZGDfiEgContext(NorroRel.ZGpModeType.Ffa, egContextDef, gpController.gpConfig);

				int firstLocalIndex = gpModuleStaff.localSlotIndexes.First();
				// Array.FindIndex gives -1 when no outcome matches the first local slot.
				egContextDef.selfOutcomeIndex = Array.FindIndex(egContextDef.outcomes, x => x.slotIndex == firstLocalIndex);

				gpController.EndGame(egContext);
			}
			break;
		}
	}

	void OnPhotonStatusChange(StatusCode photonStatus) {

		switch (photonStatus) {
		case StatusCode.Disconnect:
			TryHandleSelfDisconnect();
			break;
		}
	}

	void TryHandleSelfDisconnect() {
		// A repeated disconnect is ignored; StopAllCoroutines cancels a reselection or end game
		// already in progress.
		if (_state != State.SelfDisconnect) {
			StopAllCoroutines();
			StartCoroutine(CoHandleConnectionLost());
		}
	}

	IEnumerable<int> GetSlotIndicesForClientNr(int clientNr) {
		// ToArray takes a snapshot, so DisconnectSlot can remove entries from the dictionary while
		// the caller loops over the result.
		IEnumerable<int> ret = _dictConnectedPlayersInfo.Where(x => x.Value.slotMasterNr == clientNr).
                                                        Select(x => x.Key).
                                                        ToArray();

		return ret;
	}

	/// <summary>
	/// Returns the lowest index that no player holds and no join job has reserved; e.g. players in
	/// 0 and 2 with 1 reserved gives 3.
	/// </summary>
	int GetFreeSlotIndex() {
		int ret = 0;
		IEnumerable<ZGDfiPlayer> players = gpModuleStaff.players.Values;

		for (int sIt = 0; sIt < int.MaxValue; ++sIt) {
			if (!players.Any(x => x.slotIndex == sIt) && !_lockedSlotIndices.Contains(sIt)) {
				ret = sIt;
				break;
			}
		}

		return ret;
	}

	void LockSlotIndex(int slotIndex) {
		_lockedSlotIndices.Add(slotIndex);
	}

	void UnlockSlotIndex(int slotIndex) {
		_lockedSlotIndices.Remove(slotIndex);
	}

	void OngameJoinFetch(ZIJob job) {
		job.eventFetch -= OngameJoinFetch;
		// Only master join jobs subscribe to this handler, so the cast matches.
		ZPhotonExJobGameJoinMaster jobTyped = (ZPhotonExJobGameJoinMaster)job;

		_listJobGameJoin.Remove(jobTyped);

		if (jobTyped.ans.isSuccessful) {
			ConnectSlot(jobTyped.ans.newSlotIndex, jobTyped.ans.newPlayerInfo);
		}

		// The reservation is released whether or not the join succeeded.
		UnlockSlotIndex(jobTyped.newSlotIndex);
	}

	void ConnectSlot(int slotIndex, ZPhotonPlayerInfo playerInfo) {

		// Builds the player and then its actor, registers the player with staff, and records the
		// info, replacing any entry for that slot.
		NorroRel.ZGpConfig.Slot slot = playerInfo.CreateSlot();

		// PLAYER

		ZGDfiPlayer player = ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance.BuildPlayerBase(slotIndex, slot.characterType, slot.rating, slot.valor, slot.playerId, slot.playerName, slot.isBoostingXp, slot.winCountDuringDay);
		ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance.SetupPlayerSlave(player);

		// ACTOR

		ZGDfiActor actor = ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance.BuildActorBase(slot.characterType, player);
		ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance.SetupActorSlave(actor, slotIndex);
		ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance.SetupBoostSkillsAndTraits(actor, slot);

		// DICT

		gpModuleStaff.ConnectPlayer(player);


		_dictConnectedPlayersInfo[slotIndex] = playerInfo;
	}

	void DisconnectSlot(int slotIndex) {

		// The entry is removed first, so the player count checked after a leave already excludes
		// this slot.
		_dictConnectedPlayersInfo.Remove(slotIndex);

		ZGDfiPlayer player = gpModuleStaff.GetPlayer(slotIndex);
		gpModuleStaff.DisconnectPlayer(player);

		Destroy(player.actor.gameObject);
		player.actor = null;
	}

	/// <summary>
	/// The master computes the result and broadcasts it. It waits until the send job is fetched and
	/// half a second more before ending the game locally.
	/// </summary>
	IEnumerator CoMasterEndGame() {

		_state = State.EndingGame;

		ZGDfiEgContext egContext = gpController.GetEgContextProducer().ComputeEgContext();
		ZGDfiEgContext.FfaDef egContextDef = (ZGDfiEgContext.FfaDef)(egContext.modeDef);

		Hashtable serializedEgContext = ZPhotonUtility.LazySerialize<ZGDfiEgContext.FfaDef>(egContextDef);
		ZIPhotonJob jobSendMatchEnd = new ZPhotonJobEventRaise(_eventMatchEnded, serializedEgContext, true, null);
		jobSendMatchEnd.Begin();

		while (!jobSendMatchEnd.isFetched)
			yield return null;

		yield return new WaitForSeconds(0.5f);

		gpController.EndGame(egContext);
	}

	IEnumerator CoHandleConnectionLost() {

		_state = State.SelfDisconnect;

		// Waits one frame before acting on the lost connection.
		yield return null;

		// if game has started we need to show prompt that self has lost connection--
		if (isBegun) {
			ZGDfiGpModulePause modulePause = gpController.GetModule<ZGDfiGpModulePause>();
			if (!modulePause.isPaused) {
				modulePause.Pause();
			}

			// Waits for the alert to be dismissed before leaving to the menu.
			ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_error"), 
                                                                   TalmeTro.ZLocUtility.String("alert_view_message_self_disconnect"), 
                                                                   -1, true,
                                                                   TalmeTro.ZLocUtility.String("alert_view_btn_ok"));
			jobShowAlert.Begin();

			while (!jobShowAlert.isFetched)
				yield return null;
		}

		ZGDfiEgContext egContext = gpController.GetEgContextProducer().ComputeEgContext();
		gpController.ExitToMenu(egContext);
	}

	IEnumerator CoHandleAllOpponentsLeave() {

		_state = State.AllOpponentsLeave;
		// The local client becomes master, so isRoomMaster holds from here on.
		_roomMasterNr = _localClientNr;

		gpController.GetModule<ZGDfiGpModulePause>().Pause();

		ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_match_ended"), 
			                                                   TalmeTro.ZLocUtility.String("alert_view_message_all_opponents_leave"), 
                                                               -1, 
                                                               true, 
			                                                   TalmeTro.ZLocUtility.String("alert_view_btn_ok"));
		jobShowAlert.Begin();

		while (!jobShowAlert.isFetched)
			yield return null;

		ZGDfiEgContext egContext = gpController.GetEgContextProducer().ComputeEgContext();
		gpController.EndGame(egContext);
	}

	IEnumerator CoMasterReselect() {

		_state = State.MasterReselect;
		// The leaver's slots were already removed, so these are the distinct client numbers still
		// in the room.
		int[] roomClientNrs = _dictConnectedPlayersInfo.Select(x => x.Value.slotMasterNr).Distinct().ToArray();

		gpModulePause.Pause();

		ZGDfiJobShowActivity jobShowActivity = new ZGDfiJobShowActivity(TalmeTro.ZLocUtility.String("activity_view_message_master_reselection"), true, null);
		jobShowActivity.Begin();

		ZPhotonExJobRoomMasterSelect jobMasterSelect = new ZPhotonExJobRoomMasterSelect(roomClientNrs, localClientNr);
		jobMasterSelect.Begin();

		while (!jobMasterSelect.isFetched)
			yield return null;

		_roomMasterNr = jobMasterSelect.ans.roomMasterNr;

		// Bonuses are cleared on every client; only the new master sets up portals and platforms
		// again.
		ZGDfiBonusPortal[] bonusPortals = FindObjectsOfType(typeof(ZGDfiBonusPortal)) as ZGDfiBonusPortal[];
		foreach (ZGDfiBonusPortal pIt in bonusPortals) {
			pIt.TryDestroyBonus();
		}

		if (isRoomMaster) {
			ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance.ResetupBonusPortalsNetwork(true);
			ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance.ResetupPlatformsNetwork(true);
		}

		// The activity view is closed and play is unpaused only after the new master is known.
		jobShowActivity.ForceFetch(false);

		gpModulePause.Unpause();

		_state = State.Normal;
	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region INTERFACES

	public bool TryHandleEndGame(ZGDfiEgCondition egCondition) {

		// Non-masters, and the master outside Normal, do nothing here and rely on the match-end
		// event; the method always returns true.
		if (isRoomMaster && _state == State.Normal) {
			StartCoroutine(CoMasterEndGame());
		}

		return true;
	}

	#endregion
	//======================================

}
