/*
 * Shows the profile's premium currency count and animates it toward each new value in the same way
 * as the coin control. A profile observer records the gap to the new total and restarts
 * CoDoAnimation. After the widget delay, that coroutine begins the driven actions, moves the label
 * by GetDeltaPerTick every frame and ends the actions when the gap reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class ZGDfiMenuProfilePremiumControl : ZGDfiAnimatedWidget
{
	private int			_premiumDelta;
	private int			_curPremiumCount;
	
	private ZGDfiLabel	_label;
	
	public List<ZGDfiAction> drivenActions;
	
	protected override void DoStart ()
	{
		_label = transform.Find("lbl_premium").GetComponent<ZGDfiLabel>();
		
		ZGDfiProfileManager.sharedInstance.curProfile.coreSection.AddValueObserver("premium_count", ActionPremiumCountChanged);
		
		InitPremiumCount(ZGDfiProfileManager.sharedInstance.curProfile.premiumCount);
	}
	
	protected override void DoOnDestroy ()
	{
		if (ZGDfiProfileManager.hasInstance && ZGDfiProfileManager.sharedInstance.hasProfile)
		{
			ZGDfiProfileManager.sharedInstance.curProfile.coreSection.RemoveValueObserver("premium_count", ActionPremiumCountChanged);
		}
	}
	
	private int curPremiumCount
	{
		get
		{
			return _curPremiumCount;
		}
		set
		{
			_curPremiumCount = value;
			_label.text = string.Format("{0}", _curPremiumCount);
		}
	}
	
	private IEnumerator CoDoAnimation ()
	{
		yield return new WaitForSeconds(delay);
		
		foreach(ZGDfiAction aIt in drivenActions)
		{
			aIt.Begin();
		}
		
		// Holding the starting gap lets each tick be sized from it; for example, shown 20 with the
		// profile at 5 gives -15, counting down.
		int		deltaPremiumInitial = _premiumDelta;
		while (_premiumDelta != 0)
		{
			yield return null;;
			
			int		deltaPremiumPerTick = ZGDfiMenuTools.GetDeltaPerTick(deltaPremiumInitial, _premiumDelta, duration);
			ChangePremiumCount(deltaPremiumPerTick);
		}
		
		StopDrivenActions();
	}
	
	private void InitPremiumCount (int premiumCount)
	{
		curPremiumCount = premiumCount;
		_premiumDelta = 0;
	}
	
	private void ChangePremiumCount (int curPremiumDelta)
	{
		curPremiumCount += curPremiumDelta;
		// Keeps shown count plus remaining gap equal to the target, so a tick of -5 turns 20/-15
		// into 15/-10.
		_premiumDelta -= curPremiumDelta;
	}
	
	private void ActionPremiumCountChanged (string valueKey, object value)
	{
		// Cancels a running animation so only one coroutine changes the count; the name-based stop
		// matches the name-based start.
		StopCoroutine("CoDoAnimation");
		StopDrivenActions();
		
		int		profilePremium = (int)value;
		_premiumDelta = profilePremium - curPremiumCount;
		
		StartCoroutine("CoDoAnimation");
	}
	
	private void StopDrivenActions ()
	{
		foreach (ZGDfiAction aIt in drivenActions)
		{
			if (aIt.isBegun)
			{
				aIt.End();
			}
		}
	}
}
