/*
 * Fans each visit and effect multiplier out to every inner impact in array order; a null or empty
 * array makes both calls do nothing.
 */
using UnityEngine;
using JalriNor.Model;

public class ZGDfiImpactSplitter : ZGDfiImpact {
	public ZGDfiImpact[] innerImpacts;

	public override void MultiplyEffectBy(float multFactor) {
		if (innerImpacts != null && innerImpacts.Length > 0) {
			foreach (ZGDfiImpact inner in innerImpacts) {
				inner.MultiplyEffectBy(multFactor);
			}
		}
	}

	protected override void DoVisit(GameObject other) {
		if (innerImpacts != null && innerImpacts.Length > 0) {
			foreach (ZGDfiImpact inner in innerImpacts) {
				inner.Visit(other);
			}
		}
	}
}
