/*
 * While attached, visits the keeper actor's own object with the inner impact once every
 * affectPeriod seconds, for example at 1, 2 and 3 s after attach with the default period.
 */
using System.Collections;
using UnityEngine;
using JalriNor.Model;
using JalriNor.Unity3d;

public class ZGDfiImpactPeriod : ZGDfiImpactBridgeStateSimple {
	[HideInInspector][SerializeField][ZGDfiAttFieldStat("AffectPeriod")]
	private ZSmartFloat _affectPeriod = new ZSmartFloat(1f);

	protected override void DoVisit(GameObject other) {
	}

	protected override void DoAttach() {
		innerImpact.ownerActor = ownerActor;
		// Started by name so the StopCoroutine call with the same name in DoDetach can stop it.
		StartCoroutine("CoPeriodicalCall");
	}

	protected override void DoDetach() {
		innerImpact.ownerActor = null;
		StopCoroutine("CoPeriodicalCall");
	}

	public float affectPeriod {
		get { return _affectPeriod.value; }
	}

	private IEnumerator CoPeriodicalCall() {
		while (true) {
			// affectPeriod is read again on each pass, so a stat change affects the next wait.
			yield return new WaitForSeconds(affectPeriod);

			innerImpact.Visit(keeperActor.gameObject);
		}
	}
}
