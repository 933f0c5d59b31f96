using System;

/// <summary>
/// A condition that ends the match when reached. The gameplay controller begins every condition
/// after its modules and cancels them when the game ends; a condition reports at most once.
/// </summary>
internal abstract class ZGDfiEgCondition {

	private bool _isBegun;

	public event Action<ZGDfiEgCondition> eventConditionReach = delegate (ZGDfiEgCondition egCondition) {};

	public bool isBegun {
		get { return _isBegun; }
	}

	public void Begin() {
		_isBegun = true;
		DoBegin();
	}

	public void TryCancel() {
		if (_isBegun) {
			_isBegun = false;
			DoCancel();
		}
	}

	protected void Reach() {
		if (_isBegun) {
			TryCancel();
			eventConditionReach(this);
		}
	}

	protected virtual void DoBegin() {
	}

	protected virtual void DoCancel() {
	}
}
