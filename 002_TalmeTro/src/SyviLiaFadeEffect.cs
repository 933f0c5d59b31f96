/*
 * Fades a renderer in, holds it, then fades it out. Update raises opacity by Time.deltaTime
 * divided by durationFadeIn until it reaches 1. A coroutine then waits durationShow seconds and
 * switches to FadeOut, where Update lowers opacity to 0 over durationFadeOut. Start itself puts
 * the effect in FadeIn, so it runs without a call to Begin; End resets opacity and cancels the
 * pending wait.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Unity3d;

[RequireComponent(typeof(Renderer))]
public class SyviLiaFadeEffect : MonoBehaviour
{
    private enum StateType
    {
        Inactive,
        FadeIn,
        Show,
        FadeOut
    }

    #region Public

    /// <summary>
    /// Total time of the three phases, e.g. 0.5 + 2 + 0.5 = 3 s.
    /// </summary>
    public float duration { get { return durationFadeIn + durationShow + durationFadeOut; } }

    public float durationFadeIn;
    public float durationShow;
    public float durationFadeOut;

    public void Begin()
    {
        _opacity = 0;
        renderer.SetOpacity(_opacity);

        SwitchToState(StateType.FadeIn);
    }

    public void End()
    {
        _opacity = 0;
        renderer.SetOpacity(_opacity);

        // Cancels a pending show wait, which would otherwise switch the state to FadeOut after
        // End.
        StopAllCoroutines();

        SwitchToState(StateType.Inactive);
    }

    public void TryEnd()
    {
        if (_curState != StateType.Inactive)
            End();
    }

    #endregion

    #region Monobehaviour

    private void Start()
    {
        // Enabled here because opacity starts at 0, so the renderer shows nothing until the
        // fade-in raises it.
        renderer.enabled = true;

        _opacity = 0;
        renderer.SetOpacity(_opacity);

        _curState = StateType.FadeIn;
    }


    private void OnDestroy()
    {
        TryEnd();
    }

    private void Update()
    {
        switch (_curState)
        {
            case StateType.FadeIn:
                {
                    // A zero duration gives a step of 1, so the phase completes in one frame; with
                    // 0.5 s and 0.02 s frames the step is 0.04, about 25 frames.
                    float delta = (durationFadeIn > 0) ? Time.deltaTime / durationFadeIn : 1f;
                    // Clamping to exactly 1 lets the equality test below succeed.
                    _opacity = Mathf.Min(_opacity + delta, 1f);
                    renderer.SetOpacity(_opacity);

                    if (_opacity == 1f)
                    {
                        // Runs once, because the state leaves FadeIn right after.
                        StartCoroutine(CoWaitShowDuration());

                        SwitchToState(StateType.Show);
                    }
                    break;
                }

            case StateType.FadeOut:
                {
                    float delta = (durationFadeOut > 0) ? Time.deltaTime / durationFadeOut : 1f;

                    // Clamped so opacity stops at 0 instead of going negative.
                    _opacity = Mathf.Max(_opacity - delta, 0f);
                    renderer.SetOpacity(_opacity);
                    break;
                }
        }
    }

    #endregion

    #region Private

    private float _opacity;

    /// <summary>
    /// Starts as Inactive, the first enum value, until Start or Begin changes it.
    /// </summary>
    private StateType _curState;

    private void SwitchToState(StateType state)
    {
        _curState = state;
    }

    private IEnumerator CoWaitShowDuration()
    {
        yield return new WaitForSeconds(durationShow);

        SwitchToState(StateType.FadeOut);
    }
    #endregion
}
