/*
 * Serializable data pairing a UI control with a list of menu platform types, which starts empty.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Skeleton;

[Serializable]
internal class ZGDfiMenuPlatformControlRule
{
  public ZGDfiUiControl control;
  public List<ZGDfiMenuPlatformType> platformsToEnable = new List<ZGDfiMenuPlatformType>();
}
