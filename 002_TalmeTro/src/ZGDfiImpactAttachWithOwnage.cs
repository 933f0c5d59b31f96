/*
 * Attaches the inner impact itself to the first visited target only; a first target without an
 * impact aspect still uses up that one chance.
 */
using UnityEngine;
using JalriNor.Global;
using JalriNor.Skeleton;

public class ZGDfiImpactAttachWithOwnage : ZGDfiImpactBridgeSimpleState {
	private bool _isVisited = false;

	protected override void DoVisit(GameObject other) {
		if (_isVisited == false) {
			_isVisited = true;

			ZGDfiActorAspectImpact otherImpact = other.GetComponent<ZGDfiActorAspectImpact>();
			if (otherImpact != null) {
				innerImpact.AttachWithOwnage(otherImpact);
			}
		}
	}
}
