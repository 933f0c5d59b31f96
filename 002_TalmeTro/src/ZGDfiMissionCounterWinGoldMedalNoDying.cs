/*
 * Adds 1 to the mission counter after any match, in any game mode, whose medium type is in the
 * constructor's list and where the local player's outcome shows a golden medal with zero deaths.
 * It has no activation step and no per-match tally, so only the end-of-match outcome is judged.
 */
using System;
using System.Collections.Generic;

using JalriNor.Skeleton;

using NorroRel;
using TalmeTro;

/*
 * Счётчик для миссии "Win any battle without dying, deal damage only by attacking opponents"
 * */
class ZGDfiMissionCounterWinGoldMedalNoDying : ZGDfiMissionCounterBase {
	/// <summary>
	/// The constructor replaces this initializer's list with its argument, so the list checked is
	/// the caller's.
	/// </summary>
	private readonly List<NorroRel.ZMediumType> _mediumTypes = new List<NorroRel.ZMediumType>();

	public
	ZGDfiMissionCounterWinGoldMedalNoDying(ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes)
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
			if ( !ReferenceEquals(outcome, null) ) {
					passed = (outcome.medal == ZGDfiEgContext.Medal.Golden && outcome.deaths == 0);
			}
		}

		return passed;
	}
}
