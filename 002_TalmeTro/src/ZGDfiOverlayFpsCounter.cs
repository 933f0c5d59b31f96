using UnityEngine;

internal class ZGDfiOverlayFpsCounter : ZGDfiOverlayBaseLabel
{
    // update interval in seconds
    public float updateInterval = 0.5f; 

    private float _timePassed = 0f;
    private float _frameCount = 0f;

    #region unity
    protected override void DoStart()
    {
        // Starts hidden; Update counts only while the object is active.
        gameObject.SetActiveRecursively(false);
    }

    private void Update()
    {
        float timeElapsed = 0;
        if (Time.timeScale > 0)
        {
            // this time elapsed works well if the program
            // is not paused and X time gets multiplied by some
            // scale factor.
            timeElapsed = Time.deltaTime / Time.timeScale;
        }
        else
        {
            // If the game is paused then the time elapsed since the last
            // frame is actually zero, but time is still passing, so this conditional
            // works around that problem to provide a more reliable time to compare
            // to the updateInterval.
            timeElapsed = 1 / 30f;
        }

        _timePassed += timeElapsed;
        _frameCount++;
        if (_timePassed >= updateInterval)
        {
            // Frames per second averaged over the interval, e.g. 15 frames in 0.5 s gives 30.0.
            float fps = _frameCount / _timePassed;
            string formatted = "FPS: " + fps.ToString("f1");
            text = formatted;
            _timePassed = 0;
            _frameCount = 0;
            _timePassed = 0.0f;
        }
    }
    #endregion
}
