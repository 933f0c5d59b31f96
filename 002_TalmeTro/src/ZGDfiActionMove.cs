/*
 * Swings a target between its start position and the start plus an offset while the action runs.
 * DoAwake derives the offset from _distance and _angle, and DoInitizlize takes the target's local
 * position as the start. MoveCoroutine then eases out and back each cycle until DoEnd stops all
 * coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Potato;
using UnityEngine;

class ZGDfiActionMove : ZGDfiActionSimple
{
    public Transform target;
    [SerializeField] float _cycleTime = 1f;

    Vector3 _targetPos;
    [SerializeField] float _distance;
    [SerializeField] float _angle;

    Vector3 _offset;
    Vector3 _startPos;

    bool _shouldMove;

    #region Unity

    protected override void DoAwake()
    {
        // Converts polar to XY: a _distance of 2 at an _angle of 90 gives about (0, 2, 0).
        var angle = Mathf.Deg2Rad * _angle;
        _startPos = Vector3.zero;
        _startPos.x = _distance * Mathf.Cos(angle);
        _startPos.y = _distance * Mathf.Sin(angle);

        _offset = _startPos - _targetPos;
    }

    #endregion

    #region Action

    protected override void DoInitizlize()
    {
        _startPos = target.localPosition;
    }

    protected override void DoBegin()
    {
        base.DoBegin();
        target.localPosition = _startPos;
        _shouldMove = true;
        StartCoroutine(MoveCoroutine());
    }

    protected override void DoEnd()
    {
 	     base.DoEnd();
        _shouldMove = false;
        StopAllCoroutines();
    }

    #endregion

    #region Coroutine

    IEnumerator MoveCoroutine()
    {
        while (_shouldMove)
        {
            var time = 0f;
            var sign = 1;
            do
            {
                // Time climbs past half of _cycleTime, then falls back to zero. With _cycleTime 1,
                // a time of 0.25 yields a factor of 0.25, a quarter of the offset.
                time += Time.deltaTime * sign;
                var factor = EaseFactor(time);
                target.localPosition = _startPos + factor * _offset;
                if (time > _cycleTime / 2)
                {
                    sign = -1;
                }
                yield return null;
            } while (time > 0);
        }
    }

    float EaseFactor(float t)
    {
        // _cycleTime must be positive. The factor reaches 1 at half a cycle.
        t /= (_cycleTime / 2);
        return t * t;
    }

    #endregion
}
