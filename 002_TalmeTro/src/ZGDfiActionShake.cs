/*
 * Shakes a target in repeated bursts while the action runs. After an initial delay, CoShake jolts
 * the target by plus and then minus shakeDelta, shakeCount times, restoring it after each pair. It
 * then waits shakeInterval and repeats while the flag set by DoBegin stays true.
 */
using System.Collections;
using UnityEngine;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Potato;

class ZGDfiActionShake : ZGDfiActionSimple
{
    public float delay = 2f;
    public float shakeDuration = 0.03f;
    public float shakeInterval = 3f;
    public int shakeCount = 10;
    public Vector2 shakeDelta = new Vector2(0, 1);

    bool _shouldShake;

    public Transform target;

    #region Action

    protected override void DoAwake()
    {
    }

    protected override void DoBegin()
    {
        base.DoBegin();
        _shouldShake = true;
        // Started by name, so the string must match the method.
        StartCoroutine("CoShake");
    }

    protected override void DoEnd()
    {
        base.DoEnd();
        _shouldShake = false;
    }

    #endregion

    #region Coroutine

    IEnumerator CoShake()
    {
        yield return new WaitForSeconds(delay);

        // DoEnd only clears the flag, which is read after each full burst and pause. The defaults
        // give 10 × 2 × 0.03 = 0.6 s of shaking per 3 s pause.
        while (_shouldShake)
        {
            for (var i = 0; i < shakeCount; i++)
            {
                var initPos = target.localPosition;
                target.localPosition = initPos + new Vector3(shakeDelta.x, shakeDelta.y);
                yield return new WaitForSeconds(shakeDuration);

                target.localPosition = initPos - new Vector3(shakeDelta.x, shakeDelta.y);
                yield return new WaitForSeconds(shakeDuration);

                target.localPosition = initPos;
            }

            yield return new WaitForSeconds(this.shakeInterval);
        }
    }

    #endregion
}
