/*
 * Passes the mission when, in a local Training match, the local player has killed opponents of a
 * set number of distinct character types. Kills are collected during the match as character types
 * rather than actors, so killing the same type twice counts once. The verdict comes when any menu
 * screen starts, not at match end. A success adds 1 to the mission counter, and the counter
 * deactivates either way.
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
 * Счётчик для миссии "Kill all opponents in a Training fight!"
 * */
class ZGDfiMissionCounterTrainingKillAllOpponents : ZGDfiMissionCounterGpBase {
	/// <summary>
	/// The kill list must hold exactly this many distinct victim character types; with three
	/// collected, the check at menu start passes.
	/// </summary>
	private const int _uniqueOpponentsCharactersCount = 3;
	private List<NorroRel.ZCharacterType> _killedOpponents = new List<NorroRel.ZCharacterType>();

	/// <summary>
	/// The medium list is fixed to Local, so ShouldActivate matches only local Training games.
	/// </summary>
	public
	ZGDfiMissionCounterTrainingKillAllOpponents(ZGDfiMissionModeBase missionMode)
	: base(missionMode, new List<NorroRel.ZMediumType>(){NorroRel.ZMediumType.Local}) {
	}

	override
	protected void DoBegin() {
		RegisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMenuScreenStart += OnMenuScreenStart;
		ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
	}

	override
	protected void DoEnd() {
		UnregisterMatchStart();
		ZGDfiEventDispatcher.sharedInstance.eventMenuScreenStart -= OnMenuScreenStart;
		ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
	}

	override
	protected void Reset() {
		_killedOpponents = new List<NorroRel.ZCharacterType>();
	}

	override
	protected bool ShouldActivate(ZGpConfig gpConfig) {
		return mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == ZGpModeType.Training;
	}

	private
	void OnMenuScreenStart(ZGDfiMenuScreenType screenType) {
		if (isLocked) return;

		if (isActive) {
			bool passed = (_killedOpponents.Count == _uniqueOpponentsCharactersCount);
			if (passed) {
				missionMode.TakeCounter(1);
			}

			Deactivate();
		}
	}

	private
	void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone) {
		if (isLocked) return;

		if (isActive) {
			var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
			if(actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player)) {
				var charTypeVictim = actorVictim.player.characterType;
				if(!_killedOpponents.Contains(charTypeVictim))
					_killedOpponents.Add(charTypeVictim);
			}
		}
	}
}
