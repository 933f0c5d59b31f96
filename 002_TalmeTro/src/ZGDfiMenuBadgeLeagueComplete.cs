/*
 * Shows a "!" badge when the current profile's league state is Complete. Each push re-reads the
 * profile manager, and any other state hides the badge. DoStart must locate the label first.
 */
using JalriNor.Skeleton;

internal class ZGDfiMenuBadgeLeagueComplete : ZGDfiMenuBadge
{
	private ZGDfiLabel _label;

	private bool _isLeagueComplete;

	private bool isLeagueComplete
	{
		get
		{
			return _isLeagueComplete;
		}
		set
		{
			_isLeagueComplete = value;
			_label.text = "!";
			base.gameObject.SetActive(_isLeagueComplete == true);
		}
	}

	protected override void DoStart()
	{
		_label = base.transform.Find("lbl_badge").GetComponent<ZGDfiLabel>();
	}

	protected override void DoPush()
	{
		isLeagueComplete = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueStateNum == ZGDfiLeagueStateNum.Complete;
	}
}
