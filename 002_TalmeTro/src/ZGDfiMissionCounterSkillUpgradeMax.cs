/*
 * Reports the highest number of skills that any single character has at the top level, read from
 * the current profile. The scan runs whenever coins are spent on a skill and whenever the root
 * menu screen opens. It is recomputed from scratch each time rather than tracked by increments.
 * The mission counter only moves up: when the new maximum exceeds missionMode.curCounter, the
 * difference goes through GetCounterDelta to TakeCounter.
 */
using UnityEngine;

using System;
using FF.Data;
using FF.Global.Input;
using FF.Utility;
using JalriNor.Skeleton;
using JalriNor.Data;
using JalriNor.Global;

using TalmeTro;
using NorroRel;

/*
 * Счётчик для Tutorial миссии 9 шаг 2. 
 * Показывает наибольшее кол-во абилок одного персонажа прокаченных до последнего уровня (5-го (последнего по счёту и самого дорого)).
 * */
class ZGDfiMissionCounterSkillUpgradeMax : ZGDfiMissionCounterBase {
	/// <summary>
	/// A skill counts only when its level equals this value exactly.
	/// </summary>
	private const int _maxSkillLevel = 5;

	public ZGDfiMissionCounterSkillUpgradeMax(ZGDfiMissionModeBase missionMode)
	: base(missionMode) {
	}

	override
	protected void DoBegin() {
		ZGDfiEventDispatcher.sharedInstance.eventCoinsSpendForSkill += OnCoinsSpendForSkill;
		ZGDfiEventDispatcher.sharedInstance.eventMenuScreenStart += OnMenuScreenStart;
	}

	override
	protected void DoEnd() {
		ZGDfiEventDispatcher.sharedInstance.eventCoinsSpendForSkill -= OnCoinsSpendForSkill;
		ZGDfiEventDispatcher.sharedInstance.eventMenuScreenStart -= OnMenuScreenStart;
	}

	private
	void OnMenuScreenStart(ZGDfiMenuScreenType screenType) {
		if (screenType == ZGDfiMenuScreenType.Root)
			TryUpdateCounter();
	}

	private
	void OnCoinsSpendForSkill(string characterName, string skillName, int skillLevel, int skillPrice) {
		TryUpdateCounter();
	}

	private
	void TryUpdateCounter() {
		if (isLocked) return;

		int countFully = 0;
		var dataSkills = ZDataUtility.GetData(TalmeTro.ZDataKey.dataSkills);
		foreach(ZCharacterType charType in Enum.GetValues(typeof(ZCharacterType))) {
			int countFullyChar = 0;
			var dataSkillsChar = dataSkills.GetValue<ZSection>(charType.ToEnumId());
			foreach (string skillName in dataSkillsChar.allKeys) {
				int skillLevel = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetSkillLevel(charType, skillName);
				if(skillLevel == _maxSkillLevel)
					countFullyChar ++;
			}
			// Per-character counts are not summed: characters with 2 and 3 maxed skills give 3,
			// not 5.
			countFully = Math.Max(countFully, countFullyChar);
		}

		if (countFully > missionMode.curCounter) {
			int delta = GetCounterDelta(countFully - missionMode.curCounter);
			missionMode.TakeCounter(delta);
		}
	}
}
