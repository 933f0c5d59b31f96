/*
 * Shows a badge with the count of unspent skill and trait points for one character type, and hides
 * itself when that count is zero. DoStart finds the label, DoPush reads the character type from
 * context, computes the count and subscribes to skill-level changes, and DoPop unsubscribes and
 * ends any driven actions that began. The label must be found before the count is first set.
 */
using System.Collections.Generic;
using UnityEngine;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;

internal class ZGDfiMenuBadgeUpgradeTotalPoints : ZGDfiMenuBadge
{	
	public List<ZGDfiAction> drivenActions;
	private ZGDfiLabel _label;
	private int _upgradePointCount;
	private NorroRel.ZCharacterType _characterType;
	
	/// <summary>
	/// Setting this rewrites the label and toggles the badge's own game object: a value of 3 shows
	/// "3", and a value of 0 hides the badge.
	/// </summary>
	private int upgradePointCount
	{
		get{ return _upgradePointCount; }
		set
		{
			_upgradePointCount = value;
			_label.text = string.Format("{0}", _upgradePointCount);
			gameObject.SetActive(_upgradePointCount > 0);
		}
	}

#region ZGDfiMenuBadge

	protected override void DoStart()
	{
		_label = transform.Find("lbl_badge").GetComponent<ZGDfiLabel>();
	}

	protected override void DoPush()
	{
		// context arrives boxed and is unboxed as int before the cast to the character type.
		_characterType = (NorroRel.ZCharacterType) ((int)context);		
		upgradePointCount = GetAvailableUpgradePoints();

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChangeCharacterSkillLevel += EventProfileChangeCharacterSkillLevel;
		// Driven actions start only when points are available at push time; a later rise through
		// the event updates the label but does not start them.
		if (upgradePointCount > 0)
		{
			StartDrivenActions();
		}
	}

	protected override void DoPop()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChangeCharacterSkillLevel -= EventProfileChangeCharacterSkillLevel;
		StopDrivenActions();
	}
	
#endregion ZGDfiMenuBadge

	/// <summary>
	/// The arguments are ignored; any skill-level change for any character triggers a full recount
	/// for this badge's character.
	/// </summary>
	private void EventProfileChangeCharacterSkillLevel(NorroRel.ZCharacterType gpCharacterType, string skillId, int newLevel)
	{
		upgradePointCount = GetAvailableUpgradePoints();
	}
	
	private int GetAvailableUpgradePoints()
	{
		// Skill points depend on the current profile's coin count; for example, 2 skill points
		// plus 1 trait point gives 3.
		return  ZGDfiProfileUtility.GetAvailableSkillPoints(_characterType, ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coinCount)
			+ ZGDfiProfileUtility.GetAvailableTraitPoints(_characterType);
	}

	private void StartDrivenActions()
	{
		foreach (ZGDfiAction drivenAction in drivenActions)
		{
			drivenAction.Begin();
		}
	}

	private void StopDrivenActions()
	{
		foreach (ZGDfiAction drivenAction in drivenActions)
		{
			// Only actions that actually began are ended, since they start only when the count was
			// positive at push.
			if (drivenAction.isBegun)
			{
				drivenAction.End();
			}
		}
	}
}
