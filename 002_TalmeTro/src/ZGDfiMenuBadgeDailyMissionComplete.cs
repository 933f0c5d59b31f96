/*
 * Shows a "!" badge while the daily mission manager's active mission is complete and hides it
 * otherwise. The label is looked up in DoStart, before DoPush assigns the property.
 */
using JalriNor.Skeleton;

internal class ZGDfiMenuBadgeDailyMissionComplete : ZGDfiMenuBadge
{
	private ZGDfiLabel _label;

	private bool _isDailyMissionComplete;

	private bool isDailyMissionComplete
	{
		get
		{
			return _isDailyMissionComplete;
		}
		set
		{
			_isDailyMissionComplete = value;
			_label.text = "!";
			base.gameObject.SetActive(_isDailyMissionComplete == true);
		}
	}

	protected override void DoStart()
	{
		_label = base.transform.Find("lbl_badge").GetComponent<ZGDfiLabel>();
	}

	protected override void DoPush()
	{
		// When there is no active mission, the badge keeps whatever state it had.
		if (ZScriptEgoist<ZGDfiDailyMissionManager>.sharedInstance.missionActive != null)
		{
			isDailyMissionComplete = ZScriptEgoist<ZGDfiDailyMissionManager>.sharedInstance.missionActive.isComplete;
		}
	}
}
