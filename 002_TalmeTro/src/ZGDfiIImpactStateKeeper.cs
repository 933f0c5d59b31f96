/*
 * Actor-bound keeper. The attach calls pass a callback that receives the keeper, while
 * AcceptDetach takes a parameterless callback.
 */
using System;

public interface ZGDfiIImpactStateKeeper
{
	// PROPERTIES
	ZGDfiActor actor { get; }
	
	// METHODS
	void RequestAttach(ZGDfiImpactState impactState, Action<ZGDfiIImpactStateKeeper> funcInnerAttach);
	void AcceptAttach(ZGDfiImpactState impactState, Action<ZGDfiIImpactStateKeeper> funcInnerAttach);
	void AcceptDetach(ZGDfiImpactState impactState, Action funcInnerDetach);
}
