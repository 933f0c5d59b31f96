/*
 * Translates gamepad key codes into ZDirQuad directions through a two-way dictionary of four
 * pairs; IsDirQuadKey tells whether a code has an entry, and ToDirQuad looks it up.
 */
using System.Collections.Generic;
using JalriNor.Collections;
using JalriNor.Model;
using UnityEngine;

internal static class ZGDfiGamepadKeyUtility
{
    private static readonly ZBiDictionary<int, ZDirQuad> _dictionary = new ZBiDictionary<int, ZDirQuad>
    {
        new KeyValuePair<int, ZDirQuad>(11, ZDirQuad.Up),
        new KeyValuePair<int, ZDirQuad>(14, ZDirQuad.Right),
        new KeyValuePair<int, ZDirQuad>(12, ZDirQuad.Down),
        new KeyValuePair<int, ZDirQuad>(13, ZDirQuad.Left)
    };

    public static ZDirQuad ToDirQuad(int gamepadKey)
    {
        return _dictionary[gamepadKey];
    }

    public static bool IsDirQuadKey(int gamepadKey)
    {
        return _dictionary.ContainsLeft(gamepadKey);
    }
}
