/*
 * Serializable inspector entry pairing a menu platform type with a position.
 */
using System;
using UnityEngine;

[Serializable]
internal class ZGDfiMenuControlPosition
{
  public ZGDfiMenuPlatformType platformType;
  public Vector2 position;
}
