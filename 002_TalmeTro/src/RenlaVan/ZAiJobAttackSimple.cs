using System.Collections;

namespace RenlaVan
{
	/// <summary>
	/// A short press of attack: the prep order, then a simple attack tap as the press is let go.
	/// Successful when the actor took the tap.
	/// </summary>
	public class ZAiJobAttackSimple : ZAiJob
	{
		public ZAiJobAttackSimple(RenlaVanCursor cursor)
			: base(cursor)
		{
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoAttack());
		}

		private IEnumerator CoAttack()
		{
			var orderPrep = TakeOrder(ZGDfiOrder.Type.AttackPrep, null, false);
			yield return WaitOrderTaken(orderPrep);

			var orderSimple = TakeOrder(ZGDfiOrder.Type.AttackSimple, null, true);
			ReleaseOrder(orderPrep);
			yield return WaitOrderTaken(orderSimple);

			Fetch(orderSimple.wasUsed);
		}
	}
}
