/*
 * Provides a cursor padding position that depends on the platform. GetPosition asks the shared
 * device manager for the current platform type and looks for a matching entry in the
 * inspector-filled _posData list. It returns that entry's position, or _positionDefault when
 * nothing matches. The Vector2 result becomes a Vector3 with z set to zero.
 */
using System.Collections.Generic;
using UnityEngine;

using JalriNor.Skeleton;

internal class ZGDfiHudCursorPaddingController : MonoBehaviour
{
  [SerializeField] private List<ZGDfiMenuControlPosition> _posData = new List<ZGDfiMenuControlPosition>();
  [SerializeField] private Vector2 _positionDefault = Vector3.zero;

  public void Start()
  {
  }

  public Vector3 GetPosition()
  {
    Vector2 pos = _positionDefault;
    if (HasPlatformPosition()) {
      var platformPos = GetPlatformPosition();
      pos = platformPos.position;
    }
    return pos;
  }

  private bool HasPlatformPosition()
  {
    var platformType = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.GetPlatformType();
    // With duplicate platform entries, FindIndex and Find both pick the first one.
    int itemIndex = _posData.FindIndex(item => item.platformType == platformType);
    return itemIndex != -1;
  }

  private ZGDfiMenuControlPosition GetPlatformPosition()
  {
    var platformType = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.GetPlatformType();

    ZGDfiMenuControlPosition platformPositionData = null;
    platformPositionData = _posData.Find(item => item.platformType == platformType);

    return platformPositionData;
  }
}
