/*
 * Holds at most one current order per slot, each order type going to a fixed slot; Dash, JumpUp,
 * JumpDown and AttackSimple share the Scheduled slot, so one replaces another. TakeNewOrder fills
 * a slot, and RemoveOrder and Clear empty slots, calling TryEnd on the order that leaves. Each
 * frame Update ends used Scheduled and Hit orders, clears isJustHappened, drops ended orders and
 * ages the scheduled order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

public class ZGDfiOrderPool : MonoBehaviour
{
	private enum Slot
	{
		Move,
		AttackPrep,
		AttackSmash,
		Scheduled,
		Hit,
		Shield,
		Action,
		Pvd,
		Die
	};
	
	/// <summary>
	/// One cell per Slot value, indexed by (int)Slot.
	/// </summary>
	private ZGDfiOrder[]	_orders						= new ZGDfiOrder[ZEnum.Count(typeof(Slot))];
	
	/// <summary>
	/// A type missing from this map makes SlotForOrderType throw.
	/// </summary>
	private IDictionary< ZGDfiOrder.Type, Slot > _orderTypeToSlot	= new Dictionary<ZGDfiOrder.Type, Slot>() {
		{ ZGDfiOrder.Type.Move, Slot.Move },
		{ ZGDfiOrder.Type.Dash, Slot.Scheduled },
		{ ZGDfiOrder.Type.JumpUp, Slot.Scheduled },
		{ ZGDfiOrder.Type.JumpDown, Slot.Scheduled },
		{ ZGDfiOrder.Type.AttackPrep, Slot.AttackPrep },
		{ ZGDfiOrder.Type.AttackSmash, Slot.AttackSmash },
		{ ZGDfiOrder.Type.AttackSimple, Slot.Scheduled },
		{ ZGDfiOrder.Type.Hit, Slot.Hit },
		{ ZGDfiOrder.Type.Shield, Slot.Shield },
		{ ZGDfiOrder.Type.Action, Slot.Action },
		{ ZGDfiOrder.Type.Pvd, Slot.Pvd },
		{ ZGDfiOrder.Type.Die, Slot.Die }
	};
	
	public void Start()
	{
	}
	
	public ZGDfiOrder orderMove {
		get {
			return _orders[(int)Slot.Move];
		}
	}
	
	public ZGDfiOrder orderAttackPrep {
		get {
			return _orders[(int)Slot.AttackPrep];
		}
	}
	
	public ZGDfiOrder orderAttackSmash {
		get {
			return _orders[(int)Slot.AttackSmash];
		}
	}
	
	public ZGDfiOrder scheduledOrder {
		get {
			return _orders[(int)Slot.Scheduled];
		}
	}
	
	public ZGDfiOrder orderHit {
		get {
			return _orders[(int)Slot.Hit];
		}
	}
	
	public ZGDfiOrder orderShield {
		get {
			return _orders[(int)Slot.Shield];
		}
	}
	
	public ZGDfiOrder orderAction {
		get {
			return _orders[(int)Slot.Action];
		}
	}
	
	public ZGDfiOrder orderPvd {
		get {
			return _orders[(int)Slot.Pvd];
		}
	}
	
	public ZGDfiOrder orderDie {
		get {
			return _orders[(int)Slot.Die];
		}
	}
	
	public ZGDfiOrder GetOrder(ZGDfiOrder.Type orderType)
	{
		Slot slot = SlotForOrderType(orderType);
		ZGDfiOrder order = _orders[(int)slot];
		// The Scheduled slot is shared: asking for Dash while a JumpUp waits there gives null.
		if (slot == Slot.Scheduled && order != null && order.type != orderType) {
			order = null;
		}
		
		return order;
	}
	
	public void Update()
	{
		// Only these two slots are ended once used; orders in other slots stay until they report
		// isEnded.
		if (scheduledOrder != null && scheduledOrder.isUsed) scheduledOrder.End();
		if (orderHit != null && orderHit.isUsed) orderHit.End();
		
		foreach (Slot slot in Enum.GetValues(typeof(Slot))) {
			ZGDfiOrder order	= _orders[(int)slot];
			if (order != null) {
				// isJustHappened lasts for a single Update pass.
				if (order.isJustHappened) order.isJustHappened = false;
				if (order.isEnded) RemoveOrder(order);
			}
		}		
		// for tolerence
		if (scheduledOrder != null) {
			// Counted down in seconds; at zero or below the order is dropped, used or not.
			scheduledOrder.restTimeToLive		-= Time.deltaTime;
			if (scheduledOrder.restTimeToLive <= 0.0f) RemoveOrder(scheduledOrder);
		}
	}
	
	public bool ContainsScheduledOrder(ZGDfiOrder.Type otScheduled)
	{
		bool result	= false;
		if (scheduledOrder != null && scheduledOrder.type == otScheduled) {
			result	= true;
		}
		
		return result;
	}
	
	public void RemoveOrder(ZGDfiOrder order)
	{
		Slot slot = SlotForOrderType(order.type);
		// Only the same instance still in its slot is removed; an order already replaced there is
		// ignored.
		if (_orders[(int)slot] == order) {
			_orders[(int)slot].TryEnd();
			_orders[(int)slot]	= null;
		}
	}
	
	public void TryRemoveOrder(ZGDfiOrder order)
	{
		if (order != null) {
			RemoveOrder(order);
		}
	}
	
	public void TakeNewOrder(ZGDfiOrder order)
	{
		// Any new order cancels a pending scheduled order, even when it goes to another slot.
		TryRemoveOrder(scheduledOrder);
		
		Slot slot	= SlotForOrderType(order.type);
		// Taking the same instance again leaves it in place without ending it.
		if (_orders[(int)slot] != order) {
			if (_orders[(int)slot] != null) _orders[(int)slot].TryEnd();
			_orders[(int)slot]	= order;
		}
	}
	
	public void Clear()
	{
		for (int i = 0; i < _orders.Length; i++) {
			if (_orders[i] != null) _orders[i].TryEnd();
			_orders[i]	= null;
		}
	}
	
	private Slot SlotForOrderType(ZGDfiOrder.Type orderType)
	{
		return _orderTypeToSlot[orderType];
	}
}
