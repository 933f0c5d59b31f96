/*
 * Every visited target with an impact aspect gets its own clone of the inner impact attached;
 * other targets are ignored.
 */
using UnityEngine;

public class ZGDfiImpactAttachClone : ZGDfiImpactBridgeSimpleState {
	protected override void DoVisit(GameObject other) {
		ZGDfiActorAspectImpact otherImpact = other.GetComponent<ZGDfiActorAspectImpact>();
		if (otherImpact != null) {
			ZGDfiImpactState ownImpact = (ZGDfiImpactState)innerImpact.SmartClone();
			ownImpact.Attach(otherImpact);
		}
	}
}
