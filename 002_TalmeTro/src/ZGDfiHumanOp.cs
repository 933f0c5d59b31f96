/// <summary>
/// Turns the state of a player's orders into further orders each update (e.g. a held attack into
/// a smash). What it produces and ends is reported to its delegate.
/// </summary>
internal abstract class ZGDfiHumanOp {

	public interface IOpDelegate {
		void OnOrderProduce(ZGDfiOrder order);
		void OnOrderEnd(ZGDfiOrder order);
		ZGDfiOrderPool orderPool { get; }
	}

	private IOpDelegate _opDelegate;

	protected ZGDfiHumanOp(IOpDelegate opDelegate) {
		_opDelegate = opDelegate;
	}

	public IOpDelegate opDelegate {
		get { return _opDelegate; }
	}

	public ZGDfiOrderPool orderPool {
		get { return _opDelegate.orderPool; }
	}

	public abstract void Update();
}
