/*
 * Counts how many times the local player uses a shield while the counter is active, and at match
 * end hands that count to the mission mode. DoBegin hooks match start, match end and shield
 * events, and DoEnd unhooks the same three, so the two must stay paired. ShouldActivate accepts
 * only FFA matches whose medium type is in the constructor's list, and Reset clears the tally.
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
 * Счётчик для миссии "Use shield N times in any FFA battle"
 * */
class ZGDfiMissionCounterShieldUse : ZGDfiMissionCounterGpBase {
	private int _shieldUsedCount = 0;

	public
	ZGDfiMissionCounterShieldUse(ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes)
	: base(missionMode, mediumTypes) {
	}

	override
	protected void DoBegin() {
		RegisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
		ZGDfiEventDispatcher.sharedInstance.eventActorUseShield += OnActorUseShield;
	}

	override
	protected void DoEnd() {
		UnregisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
		ZGDfiEventDispatcher.sharedInstance.eventActorUseShield -= OnActorUseShield;
	}

	override
	protected void Reset() {
		_shieldUsedCount = 0;
	}

	override
	protected bool ShouldActivate(ZGpConfig gpConfig) {
		return mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == ZGpModeType.Ffa;
	}

	private
	void OnMatchEnd(ZGDfiEgContext egContext) {
		if (isLocked) return;

		if (isActive) {
			int delta = GetCounterDelta(_shieldUsedCount);
			missionMode.TakeCounter(delta);

			// Shield events are counted only while isActive is true, and deactivating right after
			// the report ends this match's tally.
			Deactivate();
		}
	}

	private
	void OnActorUseShield(ZGDfiActor actor) {
		if (isLocked) return;

		if (isActive) {
			var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
			// A null actor, or a shield used by any non-local player, is ignored, so opponents'
			// shields never add to the tally.
			if(actor != null && gpModuleStaff.GetIsPlayerLocal(actor.player))
				_shieldUsedCount++;
		}
	}
}
