/*
 * Inspector entry pairing a platform type with active and passive positions.
 */
using System;
using UnityEngine;

[Serializable]
internal class ZGDfiMenuPanelPosition
{
  public ZGDfiMenuPlatformType platformType;
  public Vector2 positionActive;
  public Vector2 positionPassive;
}
