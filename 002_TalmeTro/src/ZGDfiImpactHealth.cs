/*
 * Applies a stat-driven health change to a visited object's health aspect, skipping objects
 * without one; MultiplyEffectBy scales the change through a multiplier modifier.
 */
using UnityEngine;

using JalriNor.Model;

public class ZGDfiImpactHealth : ZGDfiImpact
{
	[SerializeField]
	[ZGDfiAttFieldStat("DeltaHealth")]
	[HideInInspector]
	private ZSmartFloat _deltaHealth = new ZSmartFloat(0f);

	public override void MultiplyEffectBy(float multFactor)
	{
		_deltaHealth.AddModifier(new ZSmartFloatMult(multFactor));
	}

	protected override void DoVisit(GameObject other)
	{
		ZGDfiActorAspectHealth component = other.GetComponent<ZGDfiActorAspectHealth>();
		if (component != null)
		{
			if (_deltaHealth.value >= 0f)
			{
				component.AddHp(_deltaHealth.value);
			}
			else
			{
				// A negative delta becomes damage of its absolute size, with the owner actor as
				// source; for example, -15 deals 15.
				component.HandleDamage(0f - _deltaHealth.value, ownerActor);
			}
		}
	}
}
