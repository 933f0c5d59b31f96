// ------------------------------------------------------------------------------
//
// Description:	Interface is responsible for character behavior
//
// ------------------------------------------------------------------------------

public interface ZGDfiIActorStrategy
{
	// PROPERTIES
	ZGDfiActorStrategyPermitions permitions { get; }

	// METHODS
	void ActivateInitialMode();
	void Update();
	/// <summary>
	/// Tells whether this strategy accepts the given impact state.
	/// </summary>
	bool CouldAttachImpact(ZGDfiImpactState impact);
}
