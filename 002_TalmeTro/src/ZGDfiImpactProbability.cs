/*
 * Forwards a visit to the inner impact only when ZMath.PlayRandom_0_1 accepts probabilityFactor,
 * with a new roll on each visit. The factor comes from the ProbabilityFactor stat and defaults to
 * 0.
 */
using UnityEngine;
using FF.Global;
using JalriNor.Unity3d;
using JalriNor.Resource;
using JalriNor.Skeleton;
using FF.Hobj;
using FF.Event;
using JalriNor.Model;
using JalriNor.Global;

public class ZGDfiImpactProbability : ZGDfiImpactBridgeSimpleSimple {
	[ZGDfiAttFieldStat("ProbabilityFactor")][HideInInspector][SerializeField]
	private ZSmartFloat _probabilityFactor = new ZSmartFloat(0f);

	protected override void DoVisit(GameObject other) {
		bool visit = JalriNor.ZMath.PlayRandom_0_1(probabilityFactor);
		if (visit) {
			innerImpact.Visit(other);
		}
	}

	public float probabilityFactor {
		get { return _probabilityFactor.value; }
	}
}
