/*
 * Holds the shield for the duration, then succeeds; the shield order is taken back from the pool
 * when the job is fetched.
 */
using System.Collections;
using UnityEngine;

namespace RenlaVan
{
	/// <summary>
	/// Holds the shield for the duration.
	/// </summary>
	public class ZAiJobShield : ZAiJob
	{
		private float _duration;

		public ZAiJobShield(RenlaVanCursor cursor, float duration)
			: base(cursor)
		{
			_duration = duration;
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoShield());
		}

		private IEnumerator CoShield()
		{
			// Not a tap, so no scheduled live time is set.
			TakeOrder(ZGDfiOrder.Type.Shield, null, false);
			yield return new WaitForSeconds(_duration);
			Fetch(true);
		}
	}
}
