/*
 * Passes an FFA match when the local player ends it with a golden medal without having used a
 * smash or combo attack. While the counter is active, smash and combo events from the local player
 * increment separate tallies. At match end those tallies and the self outcome decide whether 1 is
 * added to the mission counter, and the counter is deactivated whatever the result. Reset zeroes
 * both tallies, and DoBegin and DoEnd hook and unhook the same four handlers.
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
 * Счётчик для миссии "Win 1 battle attacking only with regular and ultimate attacks"
 * */
class ZGDfiMissionCounterWinGoldMedalAttackRegularUltimate : ZGDfiMissionCounterGpBase {
	/// <summary>
	/// Only whether each tally is above zero matters; the exact counts are never read.
	/// </summary>
	private int _attackSmashCount = 0, _attackComboCount = 0;

	public
	ZGDfiMissionCounterWinGoldMedalAttackRegularUltimate(ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes)
	: base(missionMode, mediumTypes) {
	}

	override
	protected void DoBegin() {
		RegisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackSmash += OnActorAttackSmash;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackCombo += OnActorAttackCombo;
	}

	override
	protected void DoEnd() {
		UnregisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackSmash -= OnActorAttackSmash;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackCombo -= OnActorAttackCombo;
	}

	override
	protected void Reset() {
		_attackSmashCount = 0;
		_attackComboCount = 0;
	}

	override
	protected bool ShouldActivate(ZGpConfig gpConfig) {
		return mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == ZGpModeType.Ffa;
	}

	private static
	bool GetIsPlayerLocal(ZGDfiActor actor) {
		bool result = true;
		var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
		// The actor must not be null, since actor.player is read without a check.
		return (gpModuleStaff.GetIsPlayerLocal(actor.player) == result);
	}

	private
	bool ShouldTakeCounter(ZGDfiEgContext egContext) {
		bool passed = false;

		if(mediumTypes.Contains(egContext.gpConfig.mediumType)) {
			ZGDfiEgContext.PlayerOutcome outcome = ZGDfiEgUtility.GetSelfOutcome(egContext);
			if( !ReferenceEquals(outcome, null) ) {
				// Ultimate attacks are not tracked at all, so they can never fail this check.
				passed = (outcome.medal == ZGDfiEgContext.Medal.Golden && !IsSmashOrComboAttackUsed());
			}
		}

		return passed;
	}

	private
	bool IsSmashOrComboAttackUsed() {
		return (_attackSmashCount > 0 || _attackComboCount > 0);
	}

	private
	void TryIncCounter(ZGDfiActor actor, ref int counter) {
		if(isActive && GetIsPlayerLocal(actor)) {
			counter ++;
		}
	}

	private
	void OnMatchEnd(ZGDfiEgContext egContext) {
		if (isLocked) return; // заблокирован

		if (isActive) {
			bool passed = ShouldTakeCounter(egContext);
			if(passed) {
				missionMode.TakeCounter(1);
			}
			Deactivate();
		}
	}

	private
	void OnActorAttackSmash(ZGDfiActor actor) {
		if (isLocked) return; // заблокирован
		TryIncCounter (actor, ref _attackSmashCount);
	}

	private
	void OnActorAttackCombo(ZGDfiActor actor) {
		if (isLocked) return; // заблокирован
		TryIncCounter (actor, ref _attackComboCount);
	}
}
