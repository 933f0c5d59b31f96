using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

public class SyviLiaOrderPool : MonoBehaviour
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
	/// One entry per Slot value, so each slot holds at most one active order at a time.
	/// </summary>
	private SyviLiaOrder[]	_orders						= new SyviLiaOrder[JalriNor.ZEnum.Count(typeof(Slot))];
	
	/// <summary>
	/// Dash, both jumps and AttackSimple share the Scheduled slot, so a new one replaces any
	/// pending one of the others. A type missing here makes SlotForOrderType throw
	/// KeyNotFoundException.
	/// </summary>
	private IDictionary< SyviLiaOrder.Type, Slot > _orderTypeToSlot	= new Dictionary<SyviLiaOrder.Type, Slot>() {
		{ SyviLiaOrder.Type.Move, Slot.Move },
		{ SyviLiaOrder.Type.Dash, Slot.Scheduled },
		{ SyviLiaOrder.Type.JumpUp, Slot.Scheduled },
		{ SyviLiaOrder.Type.JumpDown, Slot.Scheduled },
		{ SyviLiaOrder.Type.AttackPrep, Slot.AttackPrep },
		{ SyviLiaOrder.Type.AttackSmash, Slot.AttackSmash },
		{ SyviLiaOrder.Type.AttackSimple, Slot.Scheduled },
		{ SyviLiaOrder.Type.Hit, Slot.Hit },
		{ SyviLiaOrder.Type.Shield, Slot.Shield },
		{ SyviLiaOrder.Type.Action, Slot.Action },
		{ SyviLiaOrder.Type.Pvd, Slot.Pvd },
		{ SyviLiaOrder.Type.Die, Slot.Die }
	};
	
	public void Start()
	{
	}
	
	public SyviLiaOrder orderMove {
		get {
			return _orders[(int)Slot.Move];
		}
	}
	
	public SyviLiaOrder orderAttackPrep {
		get {
			return _orders[(int)Slot.AttackPrep];
		}
	}
	
	public SyviLiaOrder orderAttackSmash {
		get {
			return _orders[(int)Slot.AttackSmash];
		}
	}
	
	public SyviLiaOrder scheduledOrder {
		get {
			return _orders[(int)Slot.Scheduled];
		}
	}
	
	public SyviLiaOrder orderHit {
		get {
			return _orders[(int)Slot.Hit];
		}
	}
	
	public SyviLiaOrder orderShield {
		get {
			return _orders[(int)Slot.Shield];
		}
	}
	
	public SyviLiaOrder orderAction {
		get {
			return _orders[(int)Slot.Action];
		}
	}
	
	public SyviLiaOrder orderPvd {
		get {
			return _orders[(int)Slot.Pvd];
		}
	}
	
	public SyviLiaOrder orderDie {
		get {
			return _orders[(int)Slot.Die];
		}
	}
	
	/// <summary>
	/// Returns null if the slot is empty. For the shared Scheduled slot it also returns null when
	/// the order there is of a different type.
	/// </summary>
	public SyviLiaOrder GetOrder(SyviLiaOrder.Type orderType)
	{
		Slot slot = SlotForOrderType(orderType);
		SyviLiaOrder order = _orders[(int)slot];
		if (slot == Slot.Scheduled && order != null && order.type != orderType) {
			order = null;
		}
		
		return order;
	}
	
	/// <summary>
	/// Used scheduled and hit orders are ended first, so the sweep below removes them in this same
	/// frame.
	/// </summary>
	public void Update()
	{
		if (scheduledOrder != null && scheduledOrder.isUsed) scheduledOrder.End();
		if (orderHit != null && orderHit.isUsed) orderHit.End();
		
		foreach (Slot slot in Enum.GetValues(typeof(Slot))) {
			SyviLiaOrder order	= _orders[(int)slot];
			if (order != null) {
				// isJustHappened stays true for only one Update after the order is taken.
				if (order.isJustHappened) order.isJustHappened = false;
				if (order.isEnded) RemoveOrder(order);
			}
		}		
		// for tolerence
		if (scheduledOrder != null) {
			// Tolerance window: an unused scheduled order expires once its restTimeToLive runs
			// out. For example, 0.2 at 60 fps lasts about 12 frames.
			scheduledOrder.restTimeToLive		-= Time.deltaTime;
			if (scheduledOrder.restTimeToLive <= 0.0f) RemoveOrder(scheduledOrder);
		}
	}
	
	public bool ContainsScheduledOrder(SyviLiaOrder.Type otScheduled)
	{
		bool result	= false;
		if (scheduledOrder != null && scheduledOrder.type == otScheduled) {
			result	= true;
		}
		
		return result;
	}
	
	/// <summary>
	/// Only removes the order if it still occupies its slot. A stale reference that has since been
	/// replaced leaves the newer order untouched.
	/// </summary>
	public void RemoveOrder(SyviLiaOrder order)
	{
		Slot slot = SlotForOrderType(order.type);
		if (_orders[(int)slot] == order) {
			_orders[(int)slot].TryEnd();
			_orders[(int)slot]	= null;
		}
	}
	
	public void TryRemoveOrder(SyviLiaOrder order)
	{
		if (order != null) {
			RemoveOrder(order);
		}
	}
	
	/// <summary>
	/// Every new order discards any pending scheduled order, even one of an unrelated kind.
	/// Re-taking the same instance keeps it and does not end it.
	/// </summary>
	public void TakeNewOrder(SyviLiaOrder order)
	{
		TryRemoveOrder(scheduledOrder);
		
		Slot slot	= SlotForOrderType(order.type);
		if (_orders[(int)slot] != order) {
			// The displaced order gets TryEnd before being overwritten, so it is not left running
			// unowned.
			if (_orders[(int)slot] != null) _orders[(int)slot].TryEnd();
			_orders[(int)slot]	= order;
		}
	}
	
	/// <summary>
	/// Ends every order before emptying its slot.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < _orders.Length; i++) {
			if (_orders[i] != null) _orders[i].TryEnd();
			_orders[i]	= null;
		}
	}
	
	private Slot SlotForOrderType(SyviLiaOrder.Type orderType)
	{
		return _orderTypeToSlot[orderType];
	}
}
