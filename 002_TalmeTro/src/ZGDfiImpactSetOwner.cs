/*
 * A visit only makes the visited object's actor the inner impact's owner; the inner impact is not
 * visited.
 */
using UnityEngine;
using JalriNor.Model;
using JalriNor.Global;
using JalriNor.Unity3d;
using JalriNor.Resource;

public class ZGDfiImpactSetOwner : ZGDfiImpactBridgeSimpleSimple {
	protected override void DoVisit(GameObject other) {
		ZGDfiActor otherActor = other.GetScriptOfType<ZGDfiActor>();
		innerImpact.ownerActor = otherActor;
	}
}
