/*
 * A pause that succeeds once the duration has passed in scaled game time; with no cursor it gives
 * no orders.
 */
using System.Collections;
using UnityEngine;

namespace RenlaVan
{
	public class ZAiJobWaitForSeconds : ZAiJob
	{
		private float _duration;

		public ZAiJobWaitForSeconds(float duration)
			: base(null)
		{
			_duration = duration;
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoWait());
		}

		private IEnumerator CoWait()
		{
			yield return new WaitForSeconds(_duration);
			Fetch(true);
		}
	}
}
