/*
 * Pulses the alpha of a UISprite on this object's grandparent while the action runs. DoBegin
 * raises a flag and starts CoBlink, which fades the alpha down to minAlpha and back up in repeated
 * cycles. DoEnd clears the flag and restores the alpha captured in DoAwake.
 */
using System;
using System.Collections;
using UnityEngine;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Potato;

class ZGDfiActionBlink : ZGDfiActionSimple
{
    public float timeFadeOut = 0.5f;
    public float timeFadeIn = 0.5f;
    public float maxAlpha = 1.0f;
    public float minAlpha = 0.5f;

    UISprite _spt;
    float _originalAlpha;
    bool _shouldBlink;

    #region Action

    protected override void DoAwake()
    {
        var parent = base.transform.parent.parent.transform;
        _spt = parent.GetComponent<UISprite>();
        _originalAlpha = _spt.alpha;
    }

    protected override void DoBegin()
    {
        base.DoBegin();
        _shouldBlink = true;
        // Started by name, so the string must match the coroutine's method name.
        StartCoroutine("CoBlink");
    }

    protected override void DoEnd()
    {
 	     base.DoEnd();
        _shouldBlink = false;
        _spt.alpha = _originalAlpha;
    }

    #endregion

    #region Coroutine

    IEnumerator CoBlink()
    {
        yield return null;

        // The flag is read only between full fade-out and fade-in passes.
        while (_shouldBlink)
        {
            while (_spt.alpha > minAlpha)
            {
                // The per-frame step is computed before the yield. With an original alpha of 1,
                // timeFadeOut 0.5 and 0.02 s frames, the step is 0.04, so going from 1 to 0.5
                // takes 13 frames.
                var itAlpha = Time.deltaTime * _originalAlpha / timeFadeOut;
                yield return null;
                _spt.alpha -= itAlpha;
            }

            while (_spt.alpha <= maxAlpha)
            {
                var itAlpha = Time.deltaTime * _originalAlpha / timeFadeIn;
                yield return null;
                _spt.alpha += itAlpha;
            }
        }
    }

    #endregion
}
