/*
 * Treats each direct child's ZGDfiImpactState as a member. Owner and effect multipliers pass down
 * to every child, and attaching the group attaches each child to the group, which acts as their
 * keeper. Members are tracked in _attachedImpacts and force-detached when the group detaches.
 */
using FF.Global;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZGDfiImpactStateGroup : ZGDfiImpactState, ZGDfiIImpactStateKeeper {
	private List<ZGDfiImpactState> _attachedImpacts = new List<ZGDfiImpactState>();

	public override ZGDfiActor ownerActor {
		set {
			base.ownerActor = value;

			foreach (Transform tr in transform) {
				// Every direct child must carry a ZGDfiImpactState, or this dereferences null.
				ZGDfiImpactState imp = tr.GetComponent<ZGDfiImpactState>();
				imp.ownerActor = value;
			}
		}
	}

	public override void MultiplyEffectBy(float multFactor) {
		foreach (Transform tr in transform) {
			ZGDfiImpactState imp = tr.GetComponent<ZGDfiImpactState>();
			imp.MultiplyEffectBy(multFactor);
		}
	}

	protected override void DoVisit(GameObject other) {
	}

	protected override void DoAttach() {
		foreach (Transform tr in transform) {
			ZGDfiImpactState imp = tr.GetComponent<ZGDfiImpactState>();
			imp.Attach(this);
		}
	}

	protected override void DoDetach() {
		// Walks a copy so entries can leave the list while members detach, as AcceptDetach removes
		// them.
		ZGDfiImpactState[] arr = _attachedImpacts.ToArray();
		foreach (ZGDfiImpactState imp in arr) {
			imp.ForceDetach();
			// Keeps the child under the group so it can be re-attached and is destroyed with it.
			imp.transform.parent = transform;
		}
	}

	public ZGDfiActor actor {
		get { return keeperActor; }
	}

	public void RequestAttach(ZGDfiImpactState impactState, Action<ZGDfiIImpactStateKeeper> funcInnerAttach) {
		AcceptAttach(impactState, funcInnerAttach);
	}

	public void AcceptAttach(ZGDfiImpactState impactState, Action<ZGDfiIImpactStateKeeper> funcInnerAttach) {
		_attachedImpacts.Add(impactState);
		funcInnerAttach(this);
	}

	public void AcceptDetach(ZGDfiImpactState impactState, Action funcInnerDetach) {
		_attachedImpacts.Remove(impactState);
		// Unparents the member before its inner detach runs.
		impactState.transform.parent = null;
		funcInnerDetach();
	}
}
