/*
 * Provides active and passive panel positions per platform. Each getter checks the device
 * manager's current platform against _posData. It returns the matching entry's positionActive or
 * positionPassive, or the matching default field when no entry exists. Start does nothing, so
 * every call recomputes the position.
 */
using System.Collections.Generic;
using UnityEngine;

using JalriNor.Skeleton;

internal class ZGDfiMenuPanelPositionController : MonoBehaviour
{
  [SerializeField]
  private List<ZGDfiMenuPanelPosition> _posData = new List<ZGDfiMenuPanelPosition>();
  [SerializeField]
  private Vector2 _positionActiveDefault = Vector3.zero;
  [SerializeField]
  private Vector2 _positionPassiveDefault = Vector3.zero;

  public void Start()
  {
  }

  private bool HasPlatformPosition()
  {
    var platformType = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.GetPlatformType();
    // With duplicate platform entries, FindIndex and Find both pick the first one.
    int itemIndex = _posData.FindIndex(item => item.platformType == platformType);
    return itemIndex != -1;
  }

  public Vector3 GetPositionActive()
  {
    Vector2 pos = _positionActiveDefault;
    if (HasPlatformPosition()) {
      var platformPos = GetPlatformPosition();
      // GetPlatformPosition runs only after a match is confirmed, so platformPos is not null here.
      pos = platformPos.positionActive;
    }
    return pos;
  }

  public Vector3 GetPositionPassive()
  {
    Vector2 pos = _positionPassiveDefault;
    if (HasPlatformPosition()) {
      var platformPos = GetPlatformPosition();
      pos = platformPos.positionPassive;
    }
    return pos;
  }

  private ZGDfiMenuPanelPosition GetPlatformPosition()
  {
    var platformType = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.GetPlatformType();

    ZGDfiMenuPanelPosition platformPositionData = null;
    platformPositionData = _posData.Find(item => item.platformType == platformType);

    return platformPositionData;
  }
}
