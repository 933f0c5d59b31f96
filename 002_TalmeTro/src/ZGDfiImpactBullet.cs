/*
 * A shell that ends itself on impact. Hitting a collider without a defence trigger, or visiting a
 * target, calls TryKill when the owner's strategy permits it. The kill starts the "explode"
 * action.
 */
using FF.Global;
using FF.Event;
using FF.Utility;
using FF.View;
using FF.Hobj;
using UnityEngine;
using JalriNor.Global;
using JalriNor.DataDesign;
using JalriNor.Resource;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Unity3d.Specific;
using FF.Carrier;

public class ZGDfiImpactBullet : ZGDfiImpactShell {
	private void OnCollisionEnter(Collision collisionInfo) {
		Collider otherBase = collisionInfo.collider;
		ZGDfiDefenceTrigger otherNode = otherBase.GetComponent<ZGDfiDefenceTrigger>();
		if (otherNode == null) {
			if (ownerActor.strategy.permitions.coulHandleBullet) {
				TryKill();
			}
		}
	}

	protected override void DoVisit(GameObject other) {
		// The base visit is applied before TryKill is attempted.
		base.DoVisit(other);

		if (ownerActor.strategy.permitions.coulHandleBullet) {
			TryKill();
		}
	}

	protected override void DoKill() {
		aspectAction.BeginActionSync("explode");
	}
}
