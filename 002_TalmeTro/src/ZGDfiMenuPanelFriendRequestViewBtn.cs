/*
 * Button with Decline (0) and Accept (1) types for request cells.
 */
using UnityEngine;

public class ZGDfiMenuPanelFriendRequestViewBtn : ZGDfiButtonT<ZGDfiMenuPanelFriendRequestViewBtn.BtnType> {
  public enum BtnType { 
  	Decline = 0,
    Accept = 1,
  }
}
