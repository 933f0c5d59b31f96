/*
 * Shows a required-versus-current counter as a "cur/req" label and a slider fill ratio, finding
 * both child widgets by name.
 */
using UnityEngine;

class ZGDfiMenuMissionAccumProgressControl : MonoBehaviour
{
    private UISlider _sliderProgress;
    private ZGDfiLabel _label;

    public void Awake()
    {
        Init();
    }

    private void Init()
    {
        var tLabel = transform.Find("lbl_progress");
        _label = tLabel.GetComponent<ZGDfiLabel>();

        var tSlider = transform.Find("slider_progress");
        _sliderProgress = tSlider.GetComponent<UISlider>();
    }

    public void SetValue(int reqCounter, int curCounter)
    {
        // Running Init again means SetValue works even if Awake has not run yet.
        Init();
        _label.text = string.Format("{0}/{1}", curCounter, reqCounter);
        // A requirement of zero or less leaves the slider unchanged and avoids dividing by zero; 3
        // of 4 gives 0.75.
        if (reqCounter > 0)
        {
            _sliderProgress.sliderValue = (float) curCounter/(float) reqCounter;
        }
    }
}
