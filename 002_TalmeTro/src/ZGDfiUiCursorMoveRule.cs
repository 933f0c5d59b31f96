/*
 * Immutable pair of divisors for the x and y terms of the weighted distance that ranks cursor move
 * candidates.
 */
using System;
using UnityEngine;

[Serializable]
public class ZGDfiUiCursorMoveRule
{
    private readonly float _a;
    private readonly float _b;

    public ZGDfiUiCursorMoveRule(float a, float b)
    {
        _a = a;
        _b = b;
    }

    public float a { get { return _a; } }

    public float b { get { return _b; } }
}
