/*
 * Runs one shield job on the cursor for _duration and ends the pattern when the job fetches; DoEnd
 * unhooks the handler before forcing the job to finish.
 */
using JalriNor;
using UnityEngine;
using RenlaVan;

internal class RenlaVanPatternSchield : RenlaVanPattern
{

	[SerializeField]
	float _duration;

	ZAiJob _innerJob;

	protected override void DoBegin(RenlaVanContext context)
	{
		_innerJob = new ZAiJobShield(cursor, _duration);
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
