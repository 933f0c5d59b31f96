/*
 * Shows a fragment count in a label and animates it toward a new total, playing a sound while it
 * counts. AddValue stores the gap between the target and the shown count, then restarts the
 * coroutine. After the inherited delay, the coroutine moves part of that gap into the shown count
 * on each frame. ZGDfiMenuTools.GetDeltaPerTick sizes each step, and the loop runs until the gap
 * is zero. DoStart finds the label, so it must run before AddValue.
 */
using System.Collections;
using UnityEngine;
using TalmeTro;

class ZGDfiMenuEgmFragControl
	: ZGDfiAnimatedWidget
{
	public AudioSource audioAddFrag;
	
	private int _fragDelta = 0;
	private int _curFragCount = 0;
	private ZGDfiLabel _label;
	private bool _isMute;
	
	private int curFragCount
	{
		get
		{
			return _curFragCount;
		}
		set
		{
			_curFragCount = value;
			_label.text = string.Format("{0}", _curFragCount);
		}
	}
	
	public bool isMute
	{
		get
		{
			return _isMute;
		}
		set
		{
			_isMute = value;
			if(_isMute)
			{
				audioAddFrag.Stop();
			}
		}
	}
	
	protected override void DoStart()
	{
		var lbl_curScoreTr = transform.Find("lbl_frag");
		_label = lbl_curScoreTr.GetComponent<ZGDfiLabel>();
		
		InitFragCount();
	}
	
	public void AddValue(int coinCount)
	{
		// Stopping the running animation first means only one coroutine drains _fragDelta at a
		// time.
		StopCoroutine("CoDoAnimation");
		
		var remainFragsCount = coinCount;
		// The argument is a new total, not an increment: with 3 shown and 10 passed, the pending
		// delta is 7.
		_fragDelta = remainFragsCount - curFragCount;
		
		StartCoroutine("CoDoAnimation");
	}
	
	private IEnumerator CoDoAnimation()
	{
		yield return new WaitForSeconds(delay);
		if (!isMute)
		{
			audioAddFrag.Play();
		}
		var deltaCoinInitial = _fragDelta;
		
		while (_fragDelta != 0)
		{
			yield return null;
			var delta = ZGDfiMenuTools.GetDeltaPerTick(deltaCoinInitial, _fragDelta, duration);
			ChangeFragCount(delta);
		}
		audioAddFrag.Stop();
	}
	
	private void InitFragCount()
	{
		curFragCount = 0;
		_fragDelta = 0;
	}
	
	/// <summary>
	/// Moves a step from the pending delta into the shown count, so their sum stays equal to the
	/// target total.
	/// </summary>
	private void ChangeFragCount(int curCoinDelta)
	{
		curFragCount += curCoinDelta;
		_fragDelta -= curCoinDelta;
	}
}
