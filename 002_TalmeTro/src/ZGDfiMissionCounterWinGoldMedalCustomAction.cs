/*
 * Judges an FFA match by a rule chosen by the mission's current grade: the local player must take
 * a golden medal and also satisfy the condition stored for missionMode.curGrade. During an active
 * match, smash, combo, ultimate and jump-down events from the local player each bump their own
 * tally. At match end the selected condition reads those tallies, 1 is added on success, and the
 * counter is deactivated. Reset zeroes all four tallies, and DoBegin and DoEnd must hook and
 * unhook the same six handlers.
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
 * Счётчик для миссии:
 * "9.win 1 battle using regular attack only" [Reqular attack]
 * "17.win 1 battle using only regular, combo and ultimate attacks" [Any attack]
 * "18.win 1 battle without any jumps" [No jumps]
 * */
class ZGDfiMissionCounterWinGoldMedalCustomAction : ZGDfiMissionCounterGpBase {
	/// <summary>
	/// Jumps are counted from the jump-down event only.
	/// </summary>
	private int _attackSmashCount = 0, _attackComboCount = 0, _attackUltimateCount = 0, _jumpCount = 0;

	/// <summary>
	/// Keys are the grade numbers 0 to 2. Each lambda captures this instance, so it reads the live
	/// tallies at the moment it is invoked.
	/// </summary>
	private readonly Dictionary<int, Func<bool>> _completeConditions = new Dictionary<int, Func<bool>>(); // оболочка к делегатам. Анонимные делегаты(ф-ции).

	public
	ZGDfiMissionCounterWinGoldMedalCustomAction(ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes)
	: base(missionMode, mediumTypes) {
		// 0 grade, Step 9
		_completeConditions.Add(0, () => {
			// Grade 0 fails on any smash, combo or ultimate attack by the local player.
			return (_attackSmashCount == 0 && _attackComboCount == 0 && _attackUltimateCount == 0);
			});
		// 1 grade, Step 17
		_completeConditions.Add(1, () => {
			// Grade 1 fails on any smash attack by the local player; combo and ultimate are allowed.
			return (_attackSmashCount == 0);
			});
		// 2 grade, Step 18: No jumps
		_completeConditions.Add(2, () => {
			// Grade 2 ignores attacks entirely: a golden medal with any attacks but zero jumps
			// passes.
			return (_jumpCount == 0);
			});
	}

	override
	protected void DoBegin() {
		RegisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackSmash += OnActorAttackSmash;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackCombo += OnActorAttackCombo;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackUltimate += OnActorAttackUltimate;
		ZGDfiEventDispatcher.sharedInstance.eventActorJumpDown += OnActorJumpDown;
	}

	override
	protected void DoEnd() {
		UnregisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackSmash -= OnActorAttackSmash;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackCombo -= OnActorAttackCombo;
		ZGDfiEventDispatcher.sharedInstance.eventActorAttackUltimate -= OnActorAttackUltimate;
		ZGDfiEventDispatcher.sharedInstance.eventActorJumpDown -= OnActorJumpDown;
	}

	override
	protected void Reset() {
		_attackSmashCount = 0;
		_attackComboCount = 0;
		_attackUltimateCount = 0;
		_jumpCount = 0;
	}

	override
	protected bool ShouldActivate(ZGpConfig gpConfig) {
		return mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == ZGpModeType.Ffa;
	}

	private static
	bool GetIsPlayerLocal(ZGDfiActor actor) {
		bool result = true;
		var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
		return (gpModuleStaff.GetIsPlayerLocal(actor.player) == result);
	}

	private
	bool ShouldTakeCounter(ZGDfiEgContext egContext) {
		bool result = true;
		bool passed = false;

		// The lookup runs before the medium check, so a curGrade outside 0 to 2 throws
		// KeyNotFoundException even for a match that would otherwise be skipped.
		Func<bool> completeConditionsGrade = _completeConditions[missionMode.curGrade];
		if(mediumTypes.Contains(egContext.gpConfig.mediumType)) {
			ZGDfiEgContext.PlayerOutcome outcome = ZGDfiEgUtility.GetSelfOutcome(egContext);
			if( !ReferenceEquals(outcome, null) ) {
				// For grade 1, a golden medal with 5 combos, 2 ultimates and no smashes passes,
				// and a single smash fails it.
				passed = outcome.medal == ZGDfiEgContext.Medal.Golden && completeConditionsGrade.Invoke() == result;
			}
		}

		return passed;
	}

	private
	void TryIncCounter(ZGDfiActor actor, ref int counter) {
		// Events count only while active and only for the local player's actor, and the actor must
		// not be null.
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

	private
	void OnActorAttackUltimate(ZGDfiActor actor) {
		if (isLocked) return; // заблокирован
		TryIncCounter (actor, ref _attackUltimateCount);
	}

	private
	void OnActorJumpDown(ZGDfiActor actor) {
		if (isLocked) return; // заблокирован
		TryIncCounter (actor, ref _jumpCount);
	}
}
