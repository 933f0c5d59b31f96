/*
 * Adds _deltaCoin, which MultiplyEffectBy scales directly, to the coins of the player of the actor
 * found on the visited object.
 */
using UnityEngine;

using JalriNor.Unity3d;

public class ZGDfiImpactCoin : ZGDfiImpact
{
	public float _deltaCoin;

	public override void MultiplyEffectBy(float multFactor)
	{
		_deltaCoin *= multFactor;
	}

	protected override void DoVisit(GameObject other)
	{
		ZGDfiActor scriptOfType = other.GetScriptOfType<ZGDfiActor>();
		scriptOfType.player.coins += _deltaCoin;
	}
}
