/*
 * Player-select cell that reports the InviteAccepted cell type and shows the stored player's
 * friend name in lbl_player. DoAwake must run before SetData so that the label exists. Null data
 * is stored but leaves the label text as it was.
 */
using UnityEngine;

using JalriNor.Unity3d;

/// <summary>
/// Sets its label only through SetData; nothing else updates it.
/// </summary>
internal class ZGDfiMenuPanelPlayerSelectCellInviteAccepted : ZGDfiMenuPanelPlayerSelectCell
{
  private ZGDfiMenuDataPlayer _dataPlayer;

  private ZGDfiLabel _lblPlayer;

  public ZGDfiMenuDataPlayer dataPlayer
  {
    get
    {
      return _dataPlayer;
    }
  }

  public override MenuPlayerCellType menuPlayerCellType
  {
    get
    {
      return MenuPlayerCellType.InviteAccepted;
    }
  }

  protected override void DoAwake()
  {
    var transLblPlayer = transform.Find("lbl_player");
    _lblPlayer = transLblPlayer.GetComponent<ZGDfiLabel>();
  }

  public void SetData(ZGDfiMenuDataPlayer data)
  {
    _dataPlayer = data;
    if (_dataPlayer != null) {
      _lblPlayer.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("common_format_string", _dataPlayer.friendName));
    }
  }
}
