/// <summary>
/// Attachable impact that forwards scaling to an attachable innerImpact and otherwise attaches just
/// as its base does.
/// </summary>
public abstract class ZGDfiImpactBridgeStateState : ZGDfiImpactState
{
	public ZGDfiImpactState innerImpact;

	public override void MultiplyEffectBy(float multFactor)
	{
		innerImpact.MultiplyEffectBy(multFactor);
	}

	protected override void InnerAttach(ZGDfiIImpactStateKeeper keeper)
	{
		base.InnerAttach(keeper);
	}
}
