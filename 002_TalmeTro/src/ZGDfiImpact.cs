/*
 * Base for effects applied to a game object through Visit, which subclasses carry out in DoVisit,
 * while ShouldVisit filters targets by applyType against the owner actor's object. Each impact is
 * also a stat keeper, whose stats are looked up through a cache built on first use. SmartClone
 * instantiates a copy, writes the source's current stat values into the copy's base values,
 * recursing through matching child objects, and links the copy to the first impact of its clone
 * chain through basicImpact.
 */
using System.Collections.Generic;
using JalriNor.Model;
using UnityEngine;
using System.Collections;

public abstract class ZGDfiImpact : MonoBehaviour, ZGDfiIStatKeeper
{
	public enum ApplyType
	{
		Self,
		NotSelf,
		SelfAndFriends,
		Enemies,
		Everybody
	}

	/// <summary>
	/// Compared only with the owner actor's own object in ShouldVisit; no other relation between
	/// actors is checked here.
	/// </summary>
	public ApplyType applyType;

	[SerializeField]
	private ZGDfiActor _ownerActor;

	private Dictionary<string, ZSmartFloat> _statCache;

	public ZGDfiImpact basicImpact;

	protected static List<ZSmartFloat> _statKeys = new List<ZSmartFloat>();

	public virtual ZGDfiActor ownerActor
	{
		get
		{
			return _ownerActor;
		}
		set
		{
			_ownerActor = value;
		}
	}

	public abstract void MultiplyEffectBy(float multFactor);

	public virtual void Visit(GameObject other)
	{
		DoVisit(other);
	}

	/// <summary>
	/// SelfAndFriends matches only the owner's object, as Self does, and Enemies matches every
	/// other object, as NotSelf does; Everybody always passes.
	/// </summary>
	public bool ShouldVisit(GameObject other)
	{
		bool result = false;
		switch (applyType)
		{
		case ApplyType.Self:
			result = ownerActor.gameObject == other;
			break;
		case ApplyType.NotSelf:
			result = ownerActor.gameObject != other;
			break;
		case ApplyType.SelfAndFriends:
			result = ownerActor.gameObject == other;
			break;
		case ApplyType.Enemies:
			result = ownerActor.gameObject != other;
			break;
		case ApplyType.Everybody:
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// Cloning a clone keeps basicImpact on the first original, because GetBasicImpactOrSelf
	/// returns the source's own basicImpact when it is set.
	/// </summary>
	public ZGDfiImpact SmartClone()
	{
		ZGDfiImpact zGDfiImpact = Instantiate(this) as ZGDfiImpact;
		SmartCopyStats(this, zGDfiImpact);
		zGDfiImpact.basicImpact = GetBasicImpactOrSelf();
		return zGDfiImpact;
	}

	public IEnumerator<ZSmartFloat> GetStatEnumerator()
	{
		// The cache is built once per instance and reused by later enumerations and lookups.
		_statCache = _statCache ?? ZGDfiCacheStat.CreateInstanceCache(this);
		return ZGDfiCacheStat.GetStatEnumerator(this, _statCache);
	}

	public ZGDfiImpact GetBasicImpactOrSelf()
	{
		ZGDfiImpact result = this;
		if (basicImpact != null)
		{
			result = basicImpact;
		}
		return result;
	}

	protected abstract void DoVisit(GameObject other);

	/// <summary>
	/// Stats are paired by position in each impact's enumeration, so source and copy must list them
	/// in the same order. The copied value includes the source's modifiers and becomes the copy's
	/// base value.
	/// </summary>
	private void SmartCopyStats(ZGDfiImpact src, ZGDfiImpact dst)
	{
		IEnumerator<ZSmartFloat> statEnumerator = src.GetStatEnumerator();
		IEnumerator<ZSmartFloat> statEnumerator2 = dst.GetStatEnumerator();
		bool flag = true;
		bool flag2 = true;
		// The single & makes both enumerators advance on every step, and the loop stops as soon as
		// either one runs out.
		while ((flag = statEnumerator.MoveNext()) & (flag2 = statEnumerator2.MoveNext()))
		{
			statEnumerator2.Current.baseValue = statEnumerator.Current.value;
		}
		// Dependency components on the copy are destroyed.
		IEnumerable<ZGDfiDependency> components = dst.GetComponents<ZGDfiDependency>();
		foreach (ZGDfiDependency item in components)
		{
			Object.Destroy(item);
		}
		if (src.transform.childCount > 0)
		{
			// Children are paired by index, so the copy must have at least as many children as the
			// source, each carrying an impact.
			for (int i = 0; i < src.transform.childCount; i++)
			{
				ZGDfiImpact component = src.transform.GetChild(i).GetComponent<ZGDfiImpact>();
				ZGDfiImpact component2 = dst.transform.GetChild(i).GetComponent<ZGDfiImpact>();
				SmartCopyStats(component, component2);
			}
		}
	}

	/// <summary>
	/// Returns the same result as TryGetStat.
	/// </summary>
	public ZSmartFloat GetStat(string statKey)
	{
		ZSmartFloat result = TryGetStat(statKey);
		return result;
	}

	public ZSmartFloat TryGetStat(string statKey)
	{
		ZSmartFloat result = ZGDfiCacheStat.TryGetStat(this, statKey, ref _statCache);
		return result;
	}
}
