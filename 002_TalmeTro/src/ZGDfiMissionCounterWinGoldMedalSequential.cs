/*
 * Counts consecutive golden-medal wins in FFA matches whose medium type is in the list. At the end
 * of each active match, a golden medal adds 1 to the mission counter. Any other result calls
 * missionMode.Reset, so the streak starts over, and the counter is deactivated either way.
 */
using System;
using System.Collections.Generic;
using FF.Data;

using JalriNor.Data;
using JalriNor.Skeleton;
using TalmeTro;
using NorroRel;

/*
 * Счётчик для миссии "Win 2 battle(s) sequentially"
 */
class ZGDfiMissionCounterWinGoldMedalSequential : ZGDfiMissionCounterGpBase {
	public
	ZGDfiMissionCounterWinGoldMedalSequential(ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes)
	: base(missionMode, mediumTypes) {
	}

	override
	protected void DoBegin() {
		RegisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
	}

	override
	protected void DoEnd() {
		UnregisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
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
		bool passed = false;

		if(mediumTypes.Contains(egContext.gpConfig.mediumType)) {
			ZGDfiEgContext.PlayerOutcome outcome = ZGDfiEgUtility.GetSelfOutcome(egContext);
			if( !ReferenceEquals(outcome, null) ) {
				passed = (outcome.medal == ZGDfiEgContext.Medal.Golden);
			}
		}

		return passed;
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
			} else {
				// A missing self outcome resets the streak just as a non-golden medal does, so a
				// sequence of win, win, loss, win leaves the streak at 1.
				missionMode.Reset();
			}
			// After Deactivate, the next match end is judged only if the counter has been made
			// active again.
			Deactivate();
		}
	}
}
