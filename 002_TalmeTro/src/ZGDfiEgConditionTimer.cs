using UnityEngine;

/// <summary>
/// Reached when the match time runs out. It is run by ZGDfiGpModuleTimer, so it stops while the
/// timer is paused. The HUD hears the seconds left each time the whole second changes, and the
/// seconds added.
/// </summary>
internal class ZGDfiEgConditionTimer : ZGDfiEgCondition {

	private float _secondsLeft;

	public ZGDfiEgConditionTimer(float seconds) {
		_secondsLeft = seconds;
	}

	public float secondsLeft {
		get { return _secondsLeft; }
	}

	public void AddSeconds(float seconds) {
		_secondsLeft += seconds;
		ZGDfiEventDispatcher.sharedInstance.eventSecondsAdded(seconds);
		ZGDfiEventDispatcher.sharedInstance.eventSecondsLeft(Mathf.Ceil(_secondsLeft));
	}

	public void Tick(float deltaTime) {
		if (!isBegun) {
			return;
		}

		var prevSeconds = Mathf.Ceil(_secondsLeft);
		_secondsLeft = Mathf.Max(_secondsLeft - deltaTime, 0f);

		var seconds = Mathf.Ceil(_secondsLeft);
		if (seconds != prevSeconds) {
			ZGDfiEventDispatcher.sharedInstance.eventSecondsLeft(seconds);
		}

		if (_secondsLeft <= 0f) {
			Reach();
		}
	}

	protected override void DoBegin() {
		ZGDfiEventDispatcher.sharedInstance.eventSecondsLeft(Mathf.Ceil(_secondsLeft));
	}
}
