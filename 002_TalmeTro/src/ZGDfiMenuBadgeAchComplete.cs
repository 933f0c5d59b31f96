/*
 * Shows how many achievements are complete but not yet closed. Each push scans the achievement
 * manager's list and writes the count to the label. A count of 0 hides the badge and 4 shows "4".
 */
using System.Collections.Generic;
using JalriNor.Skeleton;

internal class ZGDfiMenuBadgeAchComplete : ZGDfiMenuBadge
{
	private ZGDfiLabel _label;

	private int _achCompleteCount;

	private int achCompleteCount
	{
		get
		{
			return _achCompleteCount;
		}
		set
		{
			_achCompleteCount = value;
			_label.text = string.Format("{0}", _achCompleteCount);
			base.gameObject.SetActive(_achCompleteCount > 0);
		}
	}

	protected override void DoStart()
	{
		// DoStart must run before DoPush, because the setter writes through _label.
		_label = base.transform.Find("lbl_badge").GetComponent<ZGDfiLabel>();
	}

	protected override void DoPush()
	{
		List<ZGDfiMission> list = ZScriptEgoist<ZGDfiAchManager>.sharedInstance.achList.FindAll((ZGDfiMission item) => item.isComplete && !item.isClosed);
		achCompleteCount = list.Count;
	}
}
