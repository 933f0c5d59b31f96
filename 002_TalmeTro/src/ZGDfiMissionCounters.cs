/*
 * Two mission counters score free-for-all matches in the listed medium types. One tallies the
 * local player's shield uses; the other tallies the local player's deaths that have no killer.
 * DoBegin subscribes each counter to match end and to its game event, and DoEnd removes both
 * handlers, so Begin and End must be paired. While the counter is unlocked and active, events add
 * to the tally. At match end, the mode receives GetCounterDelta(tally) if the local player earned
 * a gold medal and the tally reached reqCounter. Reset zeroes the tally.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JalriNor.Skeleton;
using JalriNor.Global;

class ZGDfiMissionCounterWinGoldMedalShieldUse : ZGDfiMissionCounterGpBase {
	int _shieldUsedCount;

	public ZGDfiMissionCounterWinGoldMedalShieldUse (ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes):base(missionMode, mediumTypes) {}

	protected override void DoBegin ()
	{
		RegisterMatchStart ();

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd += OnMatchEnd;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorUseShield += OnActorUseShield;
	}

	protected override void DoEnd ()
	{
		UnregisterMatchStart ();

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd -= OnMatchEnd;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorUseShield -= OnActorUseShield;
	}

	protected override void Reset ()
	{
		_shieldUsedCount = 0;
	}

	/// <summary>
	/// Only free-for-all matches in one of the mission's medium types can activate this counter.
	/// </summary>
	protected override bool ShouldActivate (NorroRel.ZGpConfig gpConfig)
	{
		return mediumTypes.Contains (gpConfig.mediumType) &&
			gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
	}

	void OnMatchEnd (ZGDfiEgContext egContext)
	{
		// A locked counter ignores match ends completely, including the deactivation below.
		if (isLocked) {
			return;
		}

		if (isActive) {
			var shouldTakeCounter = ShouldTakeCounter (egContext);

			if (shouldTakeCounter) {
				int counterDelta = GetCounterDelta (_shieldUsedCount);
				missionMode.TakeCounter (counterDelta);
			}

			// Deactivation happens whether or not the counter was taken, so each match has to
			// activate the counter again.
			Deactivate();
		}
	}

	void OnActorUseShield (ZGDfiActor actor)
	{
		if (isLocked) {
			return;
		}

		if (isActive) {
			var gpModuleStaff = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff> ();
			// A null actor, or an actor owned by another player, does not count.
			bool isSelf = actor != null && gpModuleStaff.GetIsPlayerLocal (actor.player);

			if (isSelf) {
				_shieldUsedCount ++;
			}
		}
	}

	bool ShouldTakeCounter (ZGDfiEgContext egContext)
	{
		bool shouldTakeCounter = false;

		if (mediumTypes.Contains(egContext.gpConfig.mediumType)) {
			ZGDfiEgContext.PlayerOutcome outcome = ZGDfiEgUtility.GetSelfOutcome (egContext);

			if (outcome != null) {
				// Example: with reqCounter 3, three shield uses and a gold medal give true; the
				// same uses with any other medal, or two uses with gold, give false. A missing
				// self outcome leaves false.
				shouldTakeCounter = outcome.medal == ZGDfiEgContext.Medal.Golden && _shieldUsedCount >= missionMode.reqCounter;
			}
		}

		return shouldTakeCounter;
	}
}

class ZGDfiMissionCounterWinGoldMedalSuicide : ZGDfiMissionCounterGpBase {
	private int _suicideCount;

	public ZGDfiMissionCounterWinGoldMedalSuicide (ZGDfiMissionModeBase missionMode, List<NorroRel.ZMediumType> mediumTypes):base(missionMode, mediumTypes) {}

	protected override void DoBegin ()
	{
		RegisterMatchStart ();

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd += OnMatchEnd;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie += OnActorDie;
	}

	protected override void DoEnd ()
	{
		UnregisterMatchStart ();

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd -= OnMatchEnd;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie -= OnActorDie;
	}

	protected override void Reset ()
	{
		_suicideCount = 0;
	}

	protected override bool ShouldActivate (NorroRel.ZGpConfig gpConfig)
	{
		return mediumTypes.Contains (gpConfig.mediumType) &&
			gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
	}

	void OnMatchEnd (ZGDfiEgContext egContext)
	{
		if (isLocked) {
			return;
		}

		if (isActive) {
			bool shouldTakeCounter = ShouldTakeCounter (egContext);

			if (shouldTakeCounter) {
				int counterDelta = GetCounterDelta (_suicideCount);
				missionMode.TakeCounter (counterDelta);
			}

			Deactivate();
		}
	}

	void OnActorDie (ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
	{
		if (isLocked) {
			return;
		}

		if (isActive) {
			var gpModuleStaff = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff> ();

			// A death with no killer is counted as a suicide only when the victim belongs to the
			// local player.
			if (actorKiller == null && gpModuleStaff.GetIsPlayerLocal (actorVictim.player)) {
				_suicideCount ++;
			}
		}
	}

	bool ShouldTakeCounter (ZGDfiEgContext egContext)
	{
		bool shouldTakeCounter = false;

		if (mediumTypes.Contains(egContext.gpConfig.mediumType)) {
			ZGDfiEgContext.PlayerOutcome outcome = ZGDfiEgUtility.GetSelfOutcome (egContext);

			if (outcome != null) {
				// Same rule as the shield counter: gold medal plus a tally of at least reqCounter.
				shouldTakeCounter = outcome.medal == ZGDfiEgContext.Medal.Golden && _suicideCount >= missionMode.reqCounter;
			}
		}

		return shouldTakeCounter;
	}
}
