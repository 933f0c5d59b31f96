/*
 * Player-select cell for choosing an opponent type. Whatever type the opponent panel reports,
 * HandleOpponentSelect starts CoFriendMatchInvite, which runs a friend-match-invite alert job for
 * the current party's player ids. If the job ends without success, the cell falls back to
 * FriendRandom. Picking a friend through the invite delegate force-fetches that job and forwards a
 * new player record to the cell's friend-invite delegate.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Unity3d;

internal class ZGDfiMenuPanelPlayerSelectCellOpponentSelect : ZGDfiMenuPanelPlayerSelectCell
  , ZGDfiIMenuPanelOpponentSelectDelegate
  , ZGDfiIMenuPanelFriendInviteDelegate
{
  private const int btnIndexCancel = 0;

  public GameObject goPanelOpponentSelect;
  public GameObject goFriendInviteDelegate;

  private ZGDfiMenuPanelOpponentSelect _panelOpponentSelect;
  private ZGDfiIMenuPlayerSelectCellFriendInviteDelegate _friendInviteDelegate;

  private ZGDfiLabel _lblPlayer;

  private ZGDfiJobShowAlertFriendMatchInvite _jobFriendMatchInvite;

  private ZGDfiIMenuPlayerSelectCellFriendInviteDelegate friendInviteDelegate
  {
    get
    {
      if (_friendInviteDelegate == null) {
        // Resolved on first use and then cached; a null result is looked up again on the next
        // access.
        _friendInviteDelegate = goFriendInviteDelegate
            .TryGetScriptOfType<ZGDfiIMenuPlayerSelectCellFriendInviteDelegate>();
      }
      return _friendInviteDelegate;
    }
  }

  private ZGDfiMatchMasterModuleParty matchMasterModuleParty
  {
    get
    {
      // Looked up through the match master on every access; nothing is cached.
      return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleParty>();
    }
  }

  public override MenuPlayerCellType menuPlayerCellType
  {
    get
    {
      return MenuPlayerCellType.OpponentSelect;
    }
  }

  public void SelectOpponent(ZGDfiMenuOpponentType opponentType)
  {
    // Updates the opponent panel and this cell's label together, so the two stay in step.
    _panelOpponentSelect.SelectOpponent(opponentType);

    var idLoc = opponentType.ToStringId();
    _lblPlayer.SetLocalizedText(TalmeTro.ZLocUtility.String(idLoc));
  }

  private IEnumerator CoFriendMatchInvite()
  {
    var partyPlayerIds = matchMasterModuleParty.GetPartyPlayerIds();

    // The job is kept in a field so that HandleFriendInvite can reach it while the coroutine
    // waits.
    _jobFriendMatchInvite = new ZGDfiJobShowAlertFriendMatchInvite(this, partyPlayerIds);
    _jobFriendMatchInvite.Begin();
    // Polls once per frame until the job reports that it has fetched.
    while (!_jobFriendMatchInvite.isFetched) {
      yield return null;
    }

    if (!_jobFriendMatchInvite.ans.isSuccessful) {
      SelectOpponent(ZGDfiMenuOpponentType.FriendRandom);
    }
  }

  #region Skeleton

  protected override void DoAwake()
  {
    _panelOpponentSelect = goPanelOpponentSelect.TryGetScriptOfType<ZGDfiMenuPanelOpponentSelect>();

    var transLblPlayer = transform.Find("lbl_player");
    _lblPlayer = transLblPlayer.GetComponent<ZGDfiLabel>();
  }

  #endregion

  #region ZGDfiIMenuPanelOpponentSelectDelegate implementation

  public void HandleOpponentSelect(ZGDfiMenuOpponentType opponentType)
  {
    StartCoroutine(CoFriendMatchInvite());
  }

  #endregion

  #region ZGDfiIMenuPanelFriendInviteDelegate implementation

  public void HandleFriendInvite(ZGDfiMenuJobGetFriends.DataFriend dataFriend)
  {
    // Relies on HandleOpponentSelect having already started CoFriendMatchInvite, which creates
    // _jobFriendMatchInvite; before that, the field is null.
    _jobFriendMatchInvite.ForceFetch(true);
    var dataPlayer = new ZGDfiMenuDataPlayer(dataFriend.friendId, dataFriend.friendName, null);
    friendInviteDelegate.HandleFriendInviteSend(dataPlayer, playerType);
  }

  #endregion
}
