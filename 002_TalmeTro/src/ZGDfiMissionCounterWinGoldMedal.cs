/*
 * Adds 1 to the mission counter after each match in which the local player's outcome has a golden
 * medal and the match's medium type is in the constructor's list. It has no activation step, so it
 * judges every match end while unlocked, whatever the game mode.
 */
using System;
using System.Collections.Generic;

using JalriNor.Skeleton;

using NorroRel;
using TalmeTro;

/*
 * Счётчик для миссии "Win any N battle(s)"
 * */
class ZGDfiMissionCounterWinGoldMedal : ZGDfiMissionCounterBase {
	readonly private List<NorroRel.ZMediumType> _mediumTypes;

	public
	ZGDfiMissionCounterWinGoldMedal(ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes)
	: base(missionMode) {
		_mediumTypes = mediumTypes;
	}

	override
	protected void DoBegin() {
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
	}

	override
	protected void DoEnd() {
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
	}

	private
	void OnMatchEnd(ZGDfiEgContext egContext) {
		if (isLocked) return; // заблокирован

		bool passed = ShouldTakeCounter(egContext);
		if (passed) {
			missionMode.TakeCounter(1);
		}
	}

	private
	bool ShouldTakeCounter(ZGDfiEgContext egContext) {
		bool passed = false;

		if (_mediumTypes.Contains(egContext.gpConfig.mediumType)) {
			ZGDfiEgContext.PlayerOutcome outcome = ZGDfiEgUtility.GetSelfOutcome(egContext);
			// A missing self outcome counts as a failed match, not an error.
			if ( !ReferenceEquals(outcome, null) ) {
				passed = (outcome.medal == ZGDfiEgContext.Medal.Golden);
			}
		}

		return passed;
	}
}
