/*
 * Shows a badge with the number of skill points a character can spend, and hides the badge when
 * that number is zero. DoPush reads the character type from context, computes the count from the
 * current profile's coin count and subscribes to skill-level changes. DoPop unsubscribes, so
 * pushes and pops must come in pairs or the handler is added twice.
 */
using UnityEngine;

using NorroRel;
using JalriNor.Skeleton;

class ZGDfiMenuBadgeSkillPoints : ZGDfiMenuBadge
{
	private ZGDfiLabel _label;

	private int _skillPointCount;
	/// <summary>
	/// Setting the count also rewrites the label and activates the GameObject only for values above
	/// zero: 3 shows "3", and 0 hides the badge.
	/// </summary>
	private int skillPointCount
	{
		get { return _skillPointCount; }
		set
		{
			_skillPointCount = value;
			_label.text = string.Format("{0}", _skillPointCount);
			gameObject.SetActive(_skillPointCount > 0);
		}
	}

	private ZCharacterType	_characterType;

	
	protected override void DoStart()
	{
		Transform	t = this.transform.Find("lbl_badge");
		_label = t.GetComponent<ZGDfiLabel>();
	}
	
	protected override void DoPush()
	{
		_characterType = (ZCharacterType)(int)context;
		skillPointCount = ZGDfiProfileUtility.GetAvailableSkillPoints(_characterType, ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coinCount);

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChangeCharacterSkillLevel +=
			EventProfileChangeCharacterSkillLevel;
	}
	
	protected override void DoPop()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChangeCharacterSkillLevel -= 
			EventProfileChangeCharacterSkillLevel;
	}

	/// <summary>
	/// Ignores its arguments and recomputes for the pushed character from the current coin count,
	/// so a skill change on any character refreshes this badge.
	/// </summary>
	private void EventProfileChangeCharacterSkillLevel(ZCharacterType gpCharacterType, string skillId, int newLevel)
	{
		skillPointCount = ZGDfiProfileUtility.GetAvailableSkillPoints(_characterType, ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coinCount);
	}
}
