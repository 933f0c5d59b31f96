using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Model;

namespace RenlaVan
{
	/// <summary>
	/// Base of the AI jobs. A job acts on its fighter the way a player does, by putting orders into
	/// the actor's order pool; the orders it still holds are taken back when it is fetched, forced
	/// or not.
	/// </summary>
	public abstract class ZAiJob : ZJob<ZAnsSimple>
	{
		private RenlaVanCursor _cursor;
		private List<ZGDfiOrder> _orders = new List<ZGDfiOrder>();
		private ZGDfiOrder _orderMove;

		protected ZAiJob(RenlaVanCursor cursor)
		{
			_cursor = cursor;
		}

		protected RenlaVanCursor cursor
		{
			get { return _cursor; }
		}

		protected ZGDfiActor actor
		{
			get { return _cursor.actor; }
		}

		protected ZGDfiOrderPool orderPool
		{
			get { return _cursor.actor.orderPool; }
		}

		/// <summary>
		/// Ends the job at once as unsuccessful; a job already fetched keeps its answer.
		/// </summary>
		public void ForceFetch()
		{
			Fetch(false);
		}

		protected void Fetch(bool isSuccessful)
		{
			Fetch(new ZAnsSimple(isSuccessful));
		}

		protected override void DoFetch(ZAnsSimple ans)
		{
			foreach (var order in _orders)
			{
				orderPool.TryRemoveOrder(order);
			}
			_orders.Clear();
		}

		/// <summary>
		/// A tap order (dash, jump, simple attack) stays in the scheduled slot as long as a player's
		/// tap does.
		/// </summary>
		protected ZGDfiOrder TakeOrder(ZGDfiOrder.Type type, ZGDfiOrder.Context context, bool isTap)
		{
			var order = new ZGDfiOrder(type, context);
			if (isTap)
			{
				order.restTimeToLive = TalmeTro.ZConst.orderScheduledLiveTime;
			}
			orderPool.TakeNewOrder(order);
			_orders.Add(order);
			return order;
		}

		protected void ReleaseOrder(ZGDfiOrder order)
		{
			orderPool.TryRemoveOrder(order);
			_orders.Remove(order);
		}

		/// <summary>
		/// Keeps one move order toward dirHoriz, as a held direction key does; null lets go.
		/// </summary>
		protected void HoldMove(ZDirHoriz? dirHoriz)
		{
			bool isHeld = _orderMove != null && orderPool.orderMove == _orderMove;
			if (isHeld && (!dirHoriz.HasValue || _orderMove.contextAsMove.dirHoriz != dirHoriz.Value))
			{
				ReleaseOrder(_orderMove);
				isHeld = false;
			}
			if (!isHeld && dirHoriz.HasValue)
			{
				_orderMove = TakeOrder(ZGDfiOrder.Type.Move, new ZGDfiOrder.ContextMove(dirHoriz.Value), false);
			}
		}

		/// <summary>
		/// The direction from the fighter toward x, or null when it is already there.
		/// </summary>
		protected ZDirHoriz? DirectionTo(float x, float tolerance)
		{
			float dx = x - cursor.position.x;
			if (Mathf.Abs(dx) <= tolerance)
			{
				return null;
			}
			return dx < 0f ? ZDirHoriz.Left : ZDirHoriz.Right;
		}

		/// <summary>
		/// Waits until the actor's modes have taken the order up, or for a tap's time at most.
		/// </summary>
		protected IEnumerator WaitOrderTaken(ZGDfiOrder order)
		{
			float timeEnd = Time.time + TalmeTro.ZConst.orderScheduledLiveTime;
			while (order.isWaiting && Time.time < timeEnd)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Turns the fighter toward the point with a short move, as a player taps a direction.
		/// </summary>
		protected IEnumerator CoFace(Vector2 point)
		{
			var dir = DirectionTo(point.x, 0f);
			if (dir.HasValue && actor.direction != dir.Value)
			{
				HoldMove(dir);
				float timeEnd = Time.time + TalmeTro.ZConst.orderScheduledLiveTime;
				while (actor.direction != dir.Value && Time.time < timeEnd)
				{
					yield return null;
				}
				HoldMove(null);
			}
		}
	}
}
