/*
 * Plain impact whose MultiplyEffectBy scales an inner attachable impact; subclasses define
 * visiting.
 */
using UnityEngine;

public abstract class ZGDfiImpactBridgeSimpleState : ZGDfiImpact
{
	public ZGDfiImpactState innerImpact;

	public override void MultiplyEffectBy(float multFactor)
	{
		innerImpact.MultiplyEffectBy(multFactor);
	}

	public override void Visit(GameObject other)
	{
		base.Visit(other);
	}
}
