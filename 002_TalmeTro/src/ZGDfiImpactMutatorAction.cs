/*
 * Mutator whose one stat keeper is the action found under actionPath, using '/' as separator, in
 * the keeper actor's action aspect.
 */
using System.Collections.Generic;

public class ZGDfiImpactMutatorAction : ZGDfiImpactMutator
{
	[UnityEngine.HideInInspector]
	public string actionPath = string.Empty;

	[UnityEngine.HideInInspector]
	public string className = string.Empty;

	protected override IEnumerable<ZGDfiIStatKeeper> GetStatKeepers()
	{
		ZGDfiIStatKeeper[] array = new ZGDfiIStatKeeper[1]
		{
			keeperActor.aspectAction.FindActionByPath<ZGDfiAction>(actionPath, true, '/')
		};
		return array;
	}
}
