/*
 * Shows the dispatcher's remaining seconds as minutes and seconds using timeFormat.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHudTimerView : MonoBehaviour {
	public ZGDfiLabel	timeLabel;						
	public string		timeFormat	= "{0:00}:{1:00}";	

	private void Start() {
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSecondsLeft += OnTimerUpdated;
	}

	private void OnDestroy() {
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSecondsLeft -= OnTimerUpdated;
		}
	}

	public void SetTime(int time) {
		// Example: 125 gives 2 and 5, shown as "02:05" with the default format.
		int minutes = time / 60;
		int seconds = time % 60;

		timeLabel.text = string.Format(timeFormat, minutes, seconds);
	}

	private void OnTimerUpdated(float timeLeft) {
		// The cast truncates, so 59.9 seconds left displays as 00:59.
		SetTime((int)timeLeft);
	}
}
