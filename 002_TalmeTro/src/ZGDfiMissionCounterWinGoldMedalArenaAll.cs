/*
 * Counts golden-medal FFA wins per arena in the current profile and reports how many times every
 * arena has been won. Each qualifying win increments the stored counter for that match's arena.
 * The minimum over all arenas then becomes the candidate value, and the mission counter moves up
 * only when that minimum exceeds curCounter. Losses do not reset any arena counter.
 */
using System;
using System.Collections.Generic;

using FF.Utility;
using JalriNor.Skeleton;

using NorroRel;
using TalmeTro;

/*
 * Счётчик для миссии "Win FFA battle in all three arenas 5 times in a row"
 * */
class ZGDfiMissionCounterWinGoldMedalArenaAll : ZGDfiMissionCounterBase {
	readonly private List<NorroRel.ZMediumType> _mediumTypes;

	public
	ZGDfiMissionCounterWinGoldMedalArenaAll(ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes)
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

		if (_mediumTypes.Contains(egContext.gpConfig.mediumType)
			&& egContext.gpConfig.modeType == ZGpModeType.Ffa) {
			ZGDfiEgContext.PlayerOutcome outcome = ZGDfiEgUtility.GetSelfOutcome(egContext);
			if ( !ReferenceEquals(outcome, null) ) {
				bool passed = (outcome.medal == ZGDfiEgContext.Medal.Golden);
				if(passed) {
					var ffaModeDef = (egContext.gpConfig.modeDef as ZGpConfig.FfaDef);
					ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IncArenaCounter("counter_arenas_won", ffaModeDef.arenaNum.ToEnumId());
					int minAllArenaWins = GetMinAllArenasWonTimes();
					if(minAllArenaWins > missionMode.curCounter) {
						int counterDelta = GetCounterDelta(minAllArenaWins - missionMode.curCounter);
						missionMode.TakeCounter(counterDelta);
					}
				}
			}
		}
	}

	private static
	int GetMinAllArenasWonTimes() {
		// Starting at int.MaxValue lets the first arena set the minimum. For per-arena wins of 3,
		// 1 and 2 the result is 1, and any arena never won keeps the result at 0.
		int minWinTimes = int.MaxValue;
		foreach(NorroRel.ZArenaNum arenaNum in Enum.GetValues(typeof(ZArenaNum))) {
			int arenaWins = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetArenaCounter("counter_arenas_won", arenaNum.ToEnumId());

			minWinTimes = Math.Min(minWinTimes, arenaWins);
		}
		return minWinTimes;
	}
}
