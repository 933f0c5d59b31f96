/*
 * While attached, adds a modifier built from factor and modifierType to the stat named statKey on
 * each stat keeper a subclass returns, and removes all of them on detach. Whenever factor's value
 * changes, every modifier is removed and rebuilt so that each carries the new factor. Visiting
 * does nothing; the effect lives only in the attachment.
 */
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Model;

public abstract class ZGDfiImpactMutator : ZGDfiImpactState
{
	public const string statKeyFactor = "Factor";

	[HideInInspector]
	public ZSmartFloat.ModifierType modifierType;

	[HideInInspector]
	public string statKey = string.Empty;

	[ZGDfiAttFieldStat("Factor")]
	[HideInInspector]
	[SerializeField]
	private ZSmartFloat _factor = new ZSmartFloat(0f);

	private List<ZISmartFloatModifier> _modifiers = new List<ZISmartFloatModifier>();

	public float factor
	{
		get
		{
			return _factor.value;
		}
	}

	protected abstract IEnumerable<ZGDfiIStatKeeper> GetStatKeepers();

	public override void MultiplyEffectBy(float multFactor)
	{
		_factor.AddModifier(new ZSmartFloatMult(multFactor));
	}

	protected override void DoVisit(GameObject other)
	{
	}

	protected override void DoAttach()
	{
		AddModifiers();
		// Subscribed after the modifiers exist, and unsubscribed before they are removed in
		// DoDetach.
		_factor.eventValueChange += OnFactorChange;
	}

	protected override void DoDetach()
	{
		_factor.eventValueChange -= OnFactorChange;
		RemoveModifiers();
	}

	private void AddModifiers()
	{
		IEnumerable<ZGDfiIStatKeeper> statKeepers = GetStatKeepers();
		foreach (ZGDfiIStatKeeper statKeeper in statKeepers)
		{
			ZSmartFloat stat = statKeeper.GetStat(statKey);
			// Each keeper gets its own modifier instance, kept in _modifiers so that each can
			// later remove itself from the stat holding it.
			ZISmartFloatModifier modifier = ZSmartFloat.CreateModifier(factor, modifierType);
			stat.AddModifier(modifier);
			_modifiers.Add(modifier);
		}
	}

	private void RemoveModifiers()
	{
		foreach (ZISmartFloatModifier modifier in _modifiers)
		{
			modifier.RemoveFromHolder();
		}
		_modifiers.Clear();
	}

	private void OnFactorChange(ZISmartValue<float> factor, float prevValue)
	{
		RemoveModifiers();
		AddModifiers();
	}
}
