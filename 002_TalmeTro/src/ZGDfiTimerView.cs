/*
 * Displays the remaining time as minutes and seconds, updated from the dispatcher's seconds-left
 * event.
 */
using UnityEngine;

using JalriNor.Skeleton;

class ZGDfiTimerView : MonoBehaviour
{
    public ZGDfiLabel    timeLabel;
    public string      timeFormat = "{0:00}:{1:00}";

	// Use this for initialization
	void Start ()
	{
	    ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventSecondsLeft += this.OnTimerUpdated;
	}
	void OnDestroy()
	{
	    if (ZScriptSingleton<ZGDfiEventDispatcher>.hasInstance) {
	        ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventSecondsLeft -= this.OnTimerUpdated;
		}
	}

	public void SetTime(int time)
	{
        // Splits whole seconds into minutes and seconds; for example, 125 gives 2 and 5, shown as
        // 02:05 with the default format.
        int    secondsOverSixty = time / 60;
        int    secondsUnderSixty = time % 60;
        string textForTime = string.Format(timeFormat, secondsOverSixty, secondsUnderSixty);
        timeLabel.text = textForTime;
	}

    void OnTimerUpdated(float timeLeft)
    {
        // The cast truncates toward zero, so 59.9 shows as 00:59.
        SetTime((int)timeLeft);
    }
}
