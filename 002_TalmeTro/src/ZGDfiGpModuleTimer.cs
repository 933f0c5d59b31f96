using UnityEngine;

/// <summary>
/// The match clock: while the module is begun and not paused, it runs the match's timer end
/// condition, if there is one, with the frame time.
/// </summary>
internal class ZGDfiGpModuleTimer : ZGDfiGpModule {

	private bool _isTimerPaused;

	public bool isTimerPaused {
		get { return _isTimerPaused; }
	}

	public void PauseTimer() {
		_isTimerPaused = true;
	}

	public void ResumeTimer() {
		_isTimerPaused = false;
	}

	private void Update() {
		if (isBegun && !_isTimerPaused) {
			var egConditionTimer = gpController.TryGetEgCondition<ZGDfiEgConditionTimer>();
			if (egConditionTimer != null) {
				egConditionTimer.Tick(Time.deltaTime);
			}
		}
	}
}
