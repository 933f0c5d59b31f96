/*
 * Runs coroutine fibers on this global object, one per function and keyed by that function, and
 * calls the subscribed actions once per frame from Update. A fiber's entry stays in the table from
 * BeginFiber until the fiber raises eventFiberEnd, when OnFiberEnd detaches the handler and
 * removes the entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace JalriNor.Global;

public class ZScheduleManager : ZScriptGlob<ZScheduleManager>
{
	private Action _delegatesUpdate;
	private Dictionary<Func<object, IEnumerator>, ZScheduleFiber> _fibers = new Dictionary<Func<object, IEnumerator>, ZScheduleFiber>();

	//
	// MonoBehaviour implementation

	private void Update()
	{
		if (_delegatesUpdate != null)
			_delegatesUpdate();
	}

	//
	// public

	public Coroutine BeginFiber(Func<object, IEnumerator> func, object funcParam = null)
	{
		ZScheduleFiber fiber = new ZScheduleFiber(func, funcParam, transform);
		// Dictionary.Add throws if the same function is already in the table; TryBeginFiber checks
		// first.
		_fibers.Add(func, fiber);
		fiber.eventFiberEnd += OnFiberEnd;
		Coroutine coroutine = fiber.Begin();

		return coroutine;
	}

	public void EndFiber(Func<object, IEnumerator> func)
	{
		// Throws if the function has no entry; the entry is removed later in OnFiberEnd, not here.
		ZScheduleFiber fiber = _fibers[func];
		fiber.EndForce();
	}

	public void TryBeginFiber(Func<object, IEnumerator> func)
	{
		if (IsFiberScheduled(func) == false)
			BeginFiber(func);
	}

	public void TryEndFiber(Func<object, IEnumerator> func)
	{
		if (IsFiberScheduled(func))
			EndFiber(func);
	}

	public bool IsFiberScheduled(Func<object, IEnumerator> func)
	{
		bool label = true;
		return _fibers.ContainsKey(func) && _fibers[func].isBegun == label;
	}

	public void SubscribeForUpdates(Action func)
	{
		_delegatesUpdate += func;
	}

	public void UnsubscribeFromUpdates(Action func)
	{
		_delegatesUpdate -= func;
	}

	//
	// private

	private void OnFiberEnd(ZScheduleFiber fiber)
	{
		fiber.eventFiberEnd -= OnFiberEnd;
		_fibers.Remove(fiber.func);
	}
}
