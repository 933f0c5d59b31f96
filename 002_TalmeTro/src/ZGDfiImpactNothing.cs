/*
 * Impact with no effect: both visiting and scaling do nothing.
 */
using UnityEngine;

public class ZGDfiImpactNothing : ZGDfiImpact
{
	public override void MultiplyEffectBy(float multFactor)
	{
	}

	protected override void DoVisit(GameObject other)
	{
	}
}
