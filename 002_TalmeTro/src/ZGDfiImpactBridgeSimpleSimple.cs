/*
 * Impact whose scaling is passed to a plain innerImpact; subclasses supply the visit.
 */
using UnityEngine;

public abstract class ZGDfiImpactBridgeSimpleSimple : ZGDfiImpact
{
	public ZGDfiImpact innerImpact;

	public override void MultiplyEffectBy(float multFactor)
	{
		innerImpact.MultiplyEffectBy(multFactor);
	}

	public override void Visit(GameObject other)
	{
		base.Visit(other);
	}
}
