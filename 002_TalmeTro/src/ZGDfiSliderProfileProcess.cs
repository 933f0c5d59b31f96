/*
 * Shows a timed profile process as a slider filling from 0 to 1 plus a remaining-time label.
 * StartObserve subscribes to the process's remaining-time event, sets the first value from the
 * shared time manager's clock and activates the slider; each event then updates both. EndObserve
 * unsubscribes, empties the slider and label, and deactivates.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;

internal class ZGDfiSliderProfileProcess : ZGDfiSlider {
    private const string templateHms = "menu_upgrade_trait_point_slider_hms";
    private const string templateMs = "menu_upgrade_trait_point_slider_ms";
    private const string templateS = "menu_upgrade_trait_point_slider_s";

	[SerializeField]
	private ZGDfiLabel _lblTimeLeft;

    protected override void DoStart() {
    }

    public void StartObserve(ZProfileProcess profileProcess) {
        profileProcess.eventTimeRestUpdate += OnEventTimeRestUpdate;

        InitSliderValue(profileProcess);

        isActive = true;
    }

	public void EndObserve(ZProfileProcess profileProcess) {
		profileProcess.eventTimeRestUpdate -= OnEventTimeRestUpdate;

		EndObserve();
	}

	public void EndObserve() {
        SetMinValue();
        isActive = false;
    }

    private void OnEventTimeRestUpdate(ZProfileProcess profileProcess, System.TimeSpan timeSpan) {
        UpdateSliderValue(profileProcess.duration, timeSpan);
    }

    #region UIEventListener template method
    private void UpdateSliderValue(System.TimeSpan duration, System.TimeSpan timeSpan) {
        // Fraction elapsed: a duration of 10 minutes with 4 minutes left gives 1 - 0.4 = 0.6.
        var sliderValue = 1f - (float)(timeSpan.TotalMilliseconds / duration.TotalMilliseconds);

        // The slider only moves forward; a later event with a smaller value leaves it where it is.
        if (slider.sliderValue < sliderValue) {
            slider.sliderValue = sliderValue;
            slider.ForceUpdate();
        }

        SetLblTimeLeftValue(timeSpan);
    }

	private void SetLblTimeLeftValue(System.TimeSpan timeSpan) {
		ZGDfiLocalizedString lblValue = null;

		// Hours is the hour component of the span, so whole days are not part of the text; 1:05:03
		// uses the three-value template with 1, 5 and 3.
		if (timeSpan.Hours > 0) {
			lblValue = ZLocUtility.StringFormat(templateHms, new object[]{ timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds});
		}
		else if (timeSpan.Minutes > 0) {
			lblValue = ZLocUtility.StringFormat(templateMs, new object[]{ timeSpan.Minutes, timeSpan.Seconds});
		}
		else {
			lblValue = ZLocUtility.StringFormat(templateS, new object[]{ timeSpan.Seconds});
		}

		_lblTimeLeft.SetLocalizedText(lblValue);
	}

	private void InitSliderValue(ZProfileProcess profileProcess) {
		SetMinValue();

		var timeRest = profileProcess.endTimeUtc - ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;

		// A process already past its end time counts as zero left, so the slider shows full.
		if (timeRest.TotalSeconds < 0) {
			timeRest = new System.TimeSpan(0);
		}

        UpdateSliderValue(profileProcess.duration, timeRest);
    }

	private void SetMinValue() {
		slider.sliderValue = 0;
		_lblTimeLeft.SetLocalizedText(ZLocUtility.String("common_empty_string"));
	}

	private void SetMaxValue() {
		slider.sliderValue = 1;
		_lblTimeLeft.SetLocalizedText(ZLocUtility.String("common_empty_string"));
	}
    #endregion
}
