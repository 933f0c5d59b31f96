/*
 * Adds _deltaXp, scaled directly by MultiplyEffectBy, to the player xp of a visited actor.
 */
using UnityEngine;

public class ZGDfiImpactXp : ZGDfiImpact
{
	public float _deltaXp;

	public override void MultiplyEffectBy(float multFactor)
	{
		_deltaXp *= multFactor;
	}

	protected override void DoVisit(GameObject other)
	{
		ZGDfiActor component = other.GetComponent<ZGDfiActor>();
		if (component != null)
		{
			component.player.xp += _deltaXp;
		}
	}
}
