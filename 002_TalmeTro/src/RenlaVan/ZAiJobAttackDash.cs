using System.Collections;

namespace RenlaVan
{
	/// <summary>
	/// Presses attack during a dash, which the actor turns into a dash attack.
	/// </summary>
	public class ZAiJobAttackDash : ZAiJob
	{
		public ZAiJobAttackDash(RenlaVanCursor cursor)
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
			ReleaseOrder(orderPrep);
			Fetch(orderPrep.wasUsed);
		}
	}
}
