/*
 * Mutator whose only stat keeper is the actor currently keeping this impact.
 */
using System.Collections.Generic;

using UnityEngine;

public class ZGDfiImpactMutatorActor : ZGDfiImpactMutator
{
	protected override IEnumerable<ZGDfiIStatKeeper> GetStatKeepers()
	{
		ZGDfiIStatKeeper[] array = new ZGDfiIStatKeeper[1]
		{
			keeperActor
		};
		return array;
	}
}
