/*
 * A MonoBehaviour timer checked on each FixedUpdate against DateTime.Now. After StartTimer it
 * calls DoOnTimeElapsed once intervalMs has passed, then stops unless isRepeated is set.
 */
using System;
using UnityEngine;

class SyviLiaMenuTimer : MonoBehaviour
{
	public delegate void FuncOnTimeElapsed(DateTime dateTime);

	public int intervalMs = 1000;
	public bool isRepeated = false;

	DateTime _timePrev;
	bool _isEnabled;
	
	internal FuncOnTimeElapsed DoOnTimeElapsed;
	
	public void FixedUpdate()
	{
		if (!(isEnabled))
			return;

		var timeCur = DateTime.Now;
		// The comparison is strict, and the next interval counts from the moment of firing, so
		// each tick lands at least intervalMs after the last, rounded up to FixedUpdate steps.
		if (_timePrev.AddMilliseconds(intervalMs).Ticks < timeCur.Ticks)
		{
			_timePrev = timeCur;
			DoOnTimeElapsed(timeCur);

			if (!(isRepeated))
				StopTimer();
		}
	}
	
	public bool isEnabled
	{
		get
		{
			return _isEnabled;
		}
	}
	
	public void StartTimer()
	{
		_timePrev = DateTime.Now;
		_isEnabled = true;
	}

	public void StopTimer()
	{
		_isEnabled = false;
	}
}
