/*
 * Shows the profile's coin count and animates the label toward each new value. A profile observer
 * hands the new total to ActionCoinCountChanged. That handler cancels any running animation,
 * stores the gap between the shown and the real coins and restarts CoDoAnimation. The coroutine
 * waits the widget delay, begins the driven actions, steps the display every frame and ends the
 * actions once the gap is closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class ZGDfiMenuProfileCoinControl : ZGDfiAnimatedWidget
{
	private int			_coinDelta;
	private int			_curCoinCount;

	private ZGDfiLabel	_label;
	
	public List<ZGDfiAction> drivenActions;

	protected override void DoStart ()
	{
		_label = transform.Find("lbl_coin").GetComponent<ZGDfiLabel>();

		ZGDfiProfileManager.sharedInstance.curProfile.coreSection.AddValueObserver("coin_count", ActionCoinCountChanged);

		InitCoinCount(ZGDfiProfileManager.sharedInstance.curProfile.coinCount);
	}

	protected override void DoOnDestroy ()
	{
		if (ZGDfiProfileManager.hasInstance && ZGDfiProfileManager.sharedInstance.hasProfile)
		{
			ZGDfiProfileManager.sharedInstance.curProfile.coreSection.RemoveValueObserver("coin_count", ActionCoinCountChanged);
		}
	}

	private int curCoinCount
	{
		get
		{
			return _curCoinCount;
		}
		set
		{
			_curCoinCount = value;
			_label.text = string.Format("{0}", _curCoinCount);
		}
	}

	private IEnumerator CoDoAnimation ()
	{
		yield return new WaitForSeconds(delay);

		foreach(ZGDfiAction aIt in drivenActions)
		{
			aIt.Begin();
		}

		// Keeps the starting gap so each tick is sized from it and from what remains; for example,
		// showing 100 with the profile at 150 gives a gap of 50.
		int		deltaCoinInitial = _coinDelta;
		while (_coinDelta != 0)
		{
			yield return null;;
			
			int		deltaCoinPerTick = ZGDfiMenuTools.GetDeltaPerTick(deltaCoinInitial, _coinDelta, duration);
			ChangeCoinCount(deltaCoinPerTick);
		}
		
		StopDrivenActions();
	}

	private void InitCoinCount (int coinCount)
	{
		curCoinCount = coinCount;
		_coinDelta = 0;
	}

	private void ChangeCoinCount (int curCoinDelta)
	{
		curCoinCount += curCoinDelta;
		// Shown count plus remaining gap stays equal to the target; a tick of 10 turns 100/50 into
		// 110/40.
		_coinDelta -= curCoinDelta;
	}

	private void ActionCoinCountChanged (string valueKey, object value)
	{
		// The string overload is needed because the coroutine was started by name; Unity stops
		// only name-started coroutines this way.
		StopCoroutine("CoDoAnimation");
		StopDrivenActions();
		
		int		profileCoins = (int)value;
		_coinDelta = profileCoins - curCoinCount;
		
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
