/*
 * Adds the stat-driven deltaRage to a visited object's rage aspect; a negative value, or an object
 * without that aspect, is left unchanged. MultiplyEffectBy scales the amount through a multiplier
 * modifier.
 */
using UnityEngine;

using JalriNor.Model;

public class ZGDfiImpactRage : ZGDfiImpact
{
	[SerializeField]
	[ZGDfiAttFieldStat("DeltaRage")]
	[UnityEngine.HideInInspector]
	private ZSmartFloat _deltaRage = new ZSmartFloat(0f);

	public float deltaRage
	{
		get
		{
			return _deltaRage.value;
		}
	}

	public override void MultiplyEffectBy(float multFactor)
	{
		_deltaRage.AddModifier(new ZSmartFloatMult(multFactor));
	}

	protected override void DoVisit(GameObject other)
	{
		if (deltaRage >= 0f)
		{
			ZGDfiActorAspectRage component = other.GetComponent<ZGDfiActorAspectRage>();
			if (component != null)
			{
				component.AddRage(deltaRage);
			}
		}
	}
}
