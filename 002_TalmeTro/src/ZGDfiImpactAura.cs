/*
 * Applies the inner impact again and again to targets reported by the offence trigger, spacing
 * visits by affectPeriod for each target. The trigger is active only while the aura is attached.
 */
using FF.Global;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Global;
using JalriNor.DataDesign;
using JalriNor.Resource;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Unity3d.Specific;
using JalriNor.Model;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(ZGDfiOffenceTrigger))]
public class ZGDfiImpactAura : ZGDfiImpactBridgeStateSimple {
	private ZGDfiOffenceTrigger _offenceTrigger;

	[HideInInspector][ZGDfiAttFieldStat("AffectPeriod")][SerializeField]
	private ZSmartFloat _affectPeriod = new ZSmartFloat(1f);

	private Dictionary<GameObject, float> _goToAffectTime = new Dictionary<GameObject, float>();

	private void Awake() {
		_offenceTrigger = GetComponent<ZGDfiOffenceTrigger>();
	}

	protected override void DoVisit(GameObject other) {
		if (!_goToAffectTime.ContainsKey(other)) {
			if (innerImpact.ShouldVisit(other)) {
				_goToAffectTime[other] = Time.time;
			}
		} else {
			// A gap of at least dtMin restarts the target's clock without a visit, like a fresh
			// entry. Example with period 1: first seen at 0 (no visit). Visits at 1.2 and 2.1 move
			// the stored time to 1, then 2. A call at 3.6 (gap 1.6, over 1.5) only restarts the
			// clock.
			float dtMin = Mathf.Max(0.5f, affectPeriod * 1.5f);
			float dt = Time.time - _goToAffectTime[other];
			if (dt >= dtMin) {
				_goToAffectTime[other] = Time.time;
			} else if (dt >= affectPeriod) {
				innerImpact.Visit(other);

				_goToAffectTime[other] += affectPeriod;
			}
		}
	}

	protected override void DoAttach() {
		innerImpact.ownerActor = ownerActor;
		_offenceTrigger.Activate(this);
	}

	protected override void DoDetach() {
		innerImpact.ownerActor = null;
		_offenceTrigger.Deactivate();
	}

	public float affectPeriod {
		get { return _affectPeriod.value; }
	}

	protected virtual void DoAffect(ZGDfiActor actor) {}
}
