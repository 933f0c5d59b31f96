/*
 * Button whose type enum has a single Remove value.
 */
using UnityEngine;

public class ZGDfiMenuPanelFriendGameViewBtn : ZGDfiButtonT<ZGDfiMenuPanelFriendGameViewBtn.BtnType> {
  public enum BtnType { 
    Remove = 0,
  }
}
