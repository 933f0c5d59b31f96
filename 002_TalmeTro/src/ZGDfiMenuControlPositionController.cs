/*
 * Positions its GameObject once, at Start, using a position chosen per platform. The _posData
 * entry that matches the device manager's current platform type replaces _positionDefault. The
 * result goes to the UIAnchor's relative offset when isAnchorUse is set, and otherwise to the
 * transform's local position.
 */
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Skeleton;

internal class ZGDfiMenuControlPositionController : MonoBehaviour
{
  public bool isAnchorUse;
  [SerializeField]
  private Vector2 _positionDefault = Vector3.zero;
  [SerializeField]
  private List<ZGDfiMenuControlPosition> _posData = new List<ZGDfiMenuControlPosition>();

  #region MonoBehaviour

  public void Start()
  {
    var pos = _positionDefault;
    if (HasPlatformPosition()) {
      pos = GetPlatformPosition();
    }

    if (isAnchorUse) {
      // When isAnchorUse is true, a UIAnchor must be on the same GameObject.
      var anchor = GetComponent<UIAnchor>();
      anchor.relativeOffset = pos;
    }
    else {
      this.transform.localPosition = pos;
    }
  }

  #endregion

  private bool HasPlatformPosition()
  {
    var platformType = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.GetPlatformType();
    int itemIndex = _posData.FindIndex(item => item.platformType == platformType);
    return itemIndex != -1;
  }

  private Vector3 GetPlatformPosition()
  {
    var platformType = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.GetPlatformType();
    // Called only after HasPlatformPosition found a match, so Find returns an entry here.
    ZGDfiMenuControlPosition platformPositionData = _posData.Find(item => item.platformType == platformType);
    Vector3 position = platformPositionData.position;
    return position;
  }
}
