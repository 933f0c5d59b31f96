using System.Collections;
using UnityEngine;

namespace RenlaVan
{
	/// <summary>
	/// A long press of attack: turns toward the point, presses, gives the smash order and charges
	/// for the charge time before letting go. Enraged, the actor makes the ultimate of it instead.
	/// </summary>
	public class ZAiJobAttackSmash : ZAiJob
	{
		private Vector2 _point;
		private float _charge;

		public ZAiJobAttackSmash(RenlaVanCursor cursor, Vector2 point, float charge)
			: base(cursor)
		{
			_point = point;
			_charge = charge;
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
			if (!orderPrep.wasUsed)
			{
				Fetch(false);
				yield break;
			}

			var orderSmash = TakeOrder(ZGDfiOrder.Type.AttackSmash, null, false);
			// One frame at least, so the prep state sees the smash order before the press ends.
			yield return null;
			yield return new WaitForSeconds(_charge);

			ReleaseOrder(orderPrep);
			ReleaseOrder(orderSmash);
			Fetch(true);
		}
	}
}
