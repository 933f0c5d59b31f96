/*
 * Ends the pattern after _duration seconds by running a single wait job and calling End when it
 * fetches; DoEnd unhooks and forces a running job to finish.
 */
using JalriNor;
using UnityEngine;
using RenlaVan;

internal class RenlaVanPatternWait : RenlaVanPattern
{

	[SerializeField]
	float _duration;

	ZAiJob _innerJob;

	protected override void DoBegin(RenlaVanContext context)
	{
		_innerJob = new ZAiJobWaitForSeconds(_duration);
		_innerJob.eventFetch += OnJobFetched;
		_innerJob.Begin();
	}

	protected override void DoEnd()
	{
		_innerJob.eventFetch -= OnJobFetched;
		if (_innerJob.isBegun) {
			_innerJob.ForceFetch();
		}
		_innerJob = null;
	}

	void OnJobFetched(ZIJob job)
	{
		End();
	}

}
