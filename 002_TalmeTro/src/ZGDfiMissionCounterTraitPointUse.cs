/*
 * Tracks the largest number of trait points used by any one character in the current profile,
 * recomputed from scratch each time a trait upgrade event arrives. The mission counter only grows:
 * when that maximum exceeds curCounter, the difference goes through GetCounterDelta to
 * TakeCounter.
 */
using UnityEngine;

using System;
using FF.Data;
using FF.Global.Input;
using JalriNor.Skeleton;
using JalriNor.Data;
using JalriNor.Global;

using TalmeTro;
using NorroRel;

/*
 * Счётчик для миссии "Upgrade Traits N times"
 * */
class ZGDfiMissionCounterTraitPointUse : ZGDfiMissionCounterBase {
	public
	ZGDfiMissionCounterTraitPointUse(ZGDfiMissionModeBase missionMode)
	: base(missionMode) {
	}

	override
	protected void DoBegin() {
		ZGDfiEventDispatcher.sharedInstance.eventTraitUpgraded += OnTraitUpgradeEnd;
	}

	override
	protected void DoEnd() {
		ZGDfiEventDispatcher.sharedInstance.eventTraitUpgraded -= OnTraitUpgradeEnd;
	}

	private
	void OnTraitUpgradeEnd() {
		if (isLocked) return;

		int count = 0;
		foreach(ZCharacterType charType in Enum.GetValues(typeof(ZCharacterType))) {
			int countChar = 0;
			// With no current profile every character counts as zero, so no delta is taken.
			if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile != null)
				countChar = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetUsedTraitPointsCount(charType);

			count = Math.Max(count, countChar);
		}

		if (count > missionMode.curCounter) {
			int delta = GetCounterDelta(count - missionMode.curCounter);
			missionMode.TakeCounter(delta);
		}
	}
}
