using System.Collections;
using UnityEngine;

namespace RenlaVan
{
	/// <summary>
	/// Turns toward the point, then taps attack until the actor's combo is full or a tap is no
	/// longer taken. Successful when at least one hit was made.
	/// </summary>
	public class ZAiJobAttackCombo : ZAiJob
	{
		/// <summary>
		/// How long a next hit is tapped for while the hit before it still plays.
		/// </summary>
		private const float _nextHitWaitMax = 1.0f;

		private Vector2 _point;

		public ZAiJobAttackCombo(RenlaVanCursor cursor, Vector2 point)
			: base(cursor)
		{
			_point = point;
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoAttack());
		}

		private IEnumerator CoAttack()
		{
			yield return CoFace(_point);

			var orderPrep = TakeOrder(ZGDfiOrder.Type.AttackPrep, null, false);
			yield return WaitOrderTaken(orderPrep);

			int hitCount = 0;
			float timeEnd = Time.time;
			while (hitCount < actor.comboHitCount)
			{
				var orderSimple = TakeOrder(ZGDfiOrder.Type.AttackSimple, null, true);
				ReleaseOrder(orderPrep);
				yield return WaitOrderTaken(orderSimple);
				if (orderSimple.wasUsed)
				{
					++hitCount;
					timeEnd = Time.time + _nextHitWaitMax;
				}
				else if (hitCount == 0 || Time.time >= timeEnd)
				{
					break;
				}
			}

			Fetch(hitCount > 0);
		}
	}
}
