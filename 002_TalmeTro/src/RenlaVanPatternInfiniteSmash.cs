/*
 * Repeats a smash attack until the pattern ends: when each attack job fetches, a coroutine waits
 * _delay seconds and starts the next one, and DoEnd cancels the pending wait, unhooks the job and
 * forces it to finish.
 */
using System.Collections;
using UnityEngine;
using JalriNor;
using RenlaVan;

internal class RenlaVanPatternInfiniteSmash : RenlaVanPattern
{

	[SerializeField]
	float _delay;

	[SerializeField]
	float _charge;

	ZAiJob _innerJob;

	protected override void DoBegin(RenlaVanContext context)
	{
		TickSmash();
	}

	protected override void DoEnd()
	{
		// Cancels a pending wait so no new smash starts after the pattern ends.
		StopAllCoroutines();
		_innerJob.eventFetch -= OnJobFetched;
		if (_innerJob.isBegun) {
			_innerJob.ForceFetch();
		}
		_innerJob = null;
	}

	void TickSmash()
	{
		if (_innerJob != null) {
			_innerJob.eventFetch -= OnJobFetched;
		}

		_innerJob = new ZAiJobAttackSmash(cursor, Vector2.zero, _charge);
		_innerJob.eventFetch += OnJobFetched;
		_innerJob.Begin();
	}

	void OnJobFetched(ZIJob job)
	{
		StartCoroutine(CoTickSmash());
	}

	IEnumerator CoTickSmash()
	{
		yield return new WaitForSeconds(_delay);
		TickSmash();
	}

}
