using System.Collections;

namespace RenlaVan
{
	/// <summary>
	/// One tap order; successful when the actor used it before it ran out.
	/// </summary>
	public class ZAiJobTap : ZAiJob
	{
		private ZGDfiOrder.Type _orderType;
		private ZGDfiOrder.Context _context;

		public ZAiJobTap(RenlaVanCursor cursor, ZGDfiOrder.Type orderType, ZGDfiOrder.Context context)
			: base(cursor)
		{
			_orderType = orderType;
			_context = context;
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoTap());
		}

		private IEnumerator CoTap()
		{
			var order = TakeOrder(_orderType, _context, true);
			yield return WaitOrderTaken(order);
			Fetch(order.wasUsed);
		}
	}
}
