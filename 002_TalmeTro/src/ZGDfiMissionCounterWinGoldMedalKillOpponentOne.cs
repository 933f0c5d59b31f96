/*
 * Passes an FFA match when the local player finishes with a golden medal having killed exactly one
 * distinct opponent. Victims are recorded by slot index during the active match, so repeated kills
 * of the same slot count once. Match end adds 1 on success. Unlike the sibling counters, it does
 * not call Deactivate there, so the kill list is cleared only through Reset.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using FF.Data;
using FF.Global.Input;
using JalriNor.Skeleton;
using JalriNor.Data;
using JalriNor.Global;

using TalmeTro;
using NorroRel;

/*
 * Счётчик для миссии "Kill only one opponent to win"
 * */
class ZGDfiMissionCounterWinGoldMedalKillOpponentOne : ZGDfiMissionCounterGpBase {
	/// <summary>
	/// Holds distinct victim slot indices; its Count is the number of different opponents killed.
	/// </summary>
	private List<int> _slotIndecesVictim = new List<int>();

	public
	ZGDfiMissionCounterWinGoldMedalKillOpponentOne(ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes)
	: base(missionMode, mediumTypes) {
	}

	override
	protected void DoBegin() {
		RegisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
		ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
	}

	override
	protected void DoEnd() {
		UnregisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
		ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
	}

	override
	protected void Reset() {
		_slotIndecesVictim = new List<int>();
	}

	override
	protected bool ShouldActivate(ZGpConfig gpConfig) {
		return mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == ZGpModeType.Ffa;
	}

	private
	void OnMatchEnd(ZGDfiEgContext egContext) {
		if (isLocked) return; // заблокирован

		if (isActive) {
			bool passed = ShouldTakeCounter(egContext);
			if (passed) {
				missionMode.TakeCounter(1);
			}
		}
	}

	private
	void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone) {
		if (isLocked) return; // заблокирован

		if (isActive) {
			var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
			if(actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player)) {
				var slotIndexVictim = actorVictim.slotIndex;
				// FindIndex returns -1 when no stored slot matches, and only then is the victim
				// added.
				if(_slotIndecesVictim.FindIndex((int item) => item == slotIndexVictim) == -1)
					_slotIndecesVictim.Add(slotIndexVictim);
			}
		}
	}

	private
	bool ShouldTakeCounter(ZGDfiEgContext egContext) {
		bool passed = false;

		if(mediumTypes.Contains(egContext.gpConfig.mediumType)) {
			ZGDfiEgContext.PlayerOutcome outcome = ZGDfiEgUtility.GetSelfOutcome(egContext);
			if( !ReferenceEquals(outcome, null) ) {
				// Killing the same opponent three times leaves one entry and passes; killing two
				// opponents once each leaves two and fails.
				passed = (outcome.medal == ZGDfiEgContext.Medal.Golden && _slotIndecesVictim.Count == 1);
			}
		}

		return passed;
	}
}
