using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Model;

/// <summary>
/// A step of an action tree: a component on its own object, begun and ended by its owner (an
/// aspect action, a container, a script). Subclasses give the behaviour through the Do* hooks and
/// call End when done; the action on the parent object is the parentAction. Its stat fields can be
/// changed by impact mutators.
/// </summary>
public class ZGDfiAction : MonoBehaviour, ZGDfiIStatKeeper
{
	bool _isBegun;
	bool _isInitialized;
	ZGDfiAction _parentAction;
	Dictionary<string, ZSmartFloat> _statCache;

	public event Action<ZGDfiAction> eventActionEnd = delegate { };

	public bool isBegun
	{
		get { return _isBegun; }
	}

	public ZGDfiAction parentAction
	{
		get { return _parentAction; }
	}

	#region Unity

	void Awake()
	{
		if (null != transform.parent)
		{
			_parentAction = transform.parent.GetComponent<ZGDfiAction>();
		}
		DoAwake();
	}

	protected virtual void Update()
	{
		if (_isBegun)
		{
			DoUpdate();
		}
	}

	#endregion

	/// <summary>
	/// DoInitizlize runs once, before the first DoBegin.
	/// </summary>
	public virtual void Begin()
	{
		if (!_isInitialized)
		{
			_isInitialized = true;
			DoInitizlize();
		}
		_isBegun = true;
		DoBegin();
	}

	/// <summary>
	/// The end event is raised after DoEnd.
	/// </summary>
	public virtual void End()
	{
		_isBegun = false;
		DoEnd();
		eventActionEnd(this);
	}

	public void TryEnd()
	{
		if (_isBegun)
		{
			End();
		}
	}

	public ZSmartFloat GetStat(string statKey)
	{
		return TryGetStat(statKey);
	}

	public ZSmartFloat TryGetStat(string statKey)
	{
		return ZGDfiCacheStat.TryGetStat(this, statKey, ref _statCache);
	}

	protected virtual void DoAwake()
	{
	}

	protected virtual void DoInitizlize()
	{
	}

	protected virtual void DoBegin()
	{
	}

	protected virtual void DoEnd()
	{
	}

	protected virtual void DoUpdate()
	{
	}
}
