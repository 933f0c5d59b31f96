/*
 * Job that fetches the friend list, drops players already in the party, and shows a friend invite
 * alert filled with the remaining friends. A click on an alert button finishes the job with
 * ansCode false and that button's index. A failed friend fetch finishes it with ansCode false and
 * index -1, and a force fetch uses index -1 with the given ansCode. Invites do not end the job;
 * they go from the alert view to the delegate passed to the constructor. The coroutine checks
 * isFetched again after each wait, so a job that has already ended creates or fills no view.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

class ZGDfiJobShowAlertFriendMatchInvite : ZJobSimple<ZGDfiJobShowAlert.Ans>
{
    const int buttonIndexServerSelectCancel = 0;
    /// <summary>
    /// Lists shorter than this count are padded with Empty cells up to it.
    /// </summary>
    const int maxVisibleEntriesCount = 7;

    #region Property

    private ZGDfiAlertViewFriendInvite _alertView;
    public ZGDfiAlertView alertView { get { return _alertView; } }

    #endregion

    private readonly ZGDfiIMenuPanelFriendInviteDelegate _friendInviteDelegate;
    /// <summary>
    /// Ids of players already in the party; any friend whose friendId appears here is left out of
    /// the list.
    /// </summary>
    private IEnumerable<string> _partyPlayerIds;

    #region ZGDfiJob implementation

    public ZGDfiJobShowAlertFriendMatchInvite(ZGDfiIMenuPanelFriendInviteDelegate friendInviteDelegate, IEnumerable<string> partyPlayerIds)
    {
        _friendInviteDelegate = friendInviteDelegate;
        _partyPlayerIds = partyPlayerIds;
    }

    protected override void DoBegin()
    {
        // Begin returns at once; the work continues over several frames in CoDoBegin, which runs
        // on ZScheduleManager.sharedInstance.
        ZScheduleManager.sharedInstance.StartCoroutine(CoDoBegin());
    }

    /// <summary>
    /// Destroys the dialog if it was created. If the job is force-fetched before friends arrive,
    /// _alertView is still null here.
    /// </summary>
    protected override void DoForceFetch(ZGDfiJobShowAlert.Ans ans, ref ZIJob restoringJob)
    {
        if (_alertView != null)
        {
            _alertView.HideAndDestroy();
        }
        _alertView = null;
    }

    protected override ZGDfiJobShowAlert.Ans CreateForceFetchAns(bool ansCode)
    {
        // -1 is the button index used when no alert button finished the job.
        return new ZGDfiJobShowAlert.Ans(ansCode, -1);
    }

    #endregion

    #region CoroutineMethod

    private IEnumerator CoDoBegin()
    {
        ZGDfiMenuJobGetFriends jobGetFriends = new ZGDfiMenuJobGetFriends();
        jobGetFriends.Begin();

        while (!jobGetFriends.isFetched)
        {
            yield return null;
        }

        // Stops if the job was finished, for example by a force fetch, while friends were loading,
        // so no alert is created.
        if (isFetched)
        {
            yield break;
        }

        if (jobGetFriends.isSuccessful)
        {
            List<ZGDfiMenuJobGetFriends.DataFriend> dataFriends = jobGetFriends.ans.dataFriends;
            List<ZGDfiMenuJobGetFriends.DataFriend> friendsNotInParty = GetFriendsNotInParty(dataFriends);
            List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> friendCellData = GetFriendCellData(friendsNotInParty);
            _alertView = (ZGDfiAlertViewFriendInvite)ZGDfiAlertView.CreateAndShowFriendInvite(OnAlertViewButtonClick);
            // Waits one frame after creating the alert, then checks again, because a click or a
            // force fetch during that frame may already have ended the job.
            yield return null;
            if (isFetched)
            {
                yield break;
            }
            _alertView.friendInviteDelegate = _friendInviteDelegate;
            _alertView.ReloadData(friendCellData);
        }
        else
        {
            // A failed friend fetch finishes the job with ansCode false and no button index, and
            // no alert is shown.
            Fetch(new ZGDfiJobShowAlert.Ans(false, -1));
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Keeps the incoming order; Contains walks _partyPlayerIds once for each friend.
    /// </summary>
    private List<ZGDfiMenuJobGetFriends.DataFriend> GetFriendsNotInParty(IEnumerable<ZGDfiMenuJobGetFriends.DataFriend> dataFriends)
    {
        var friendsNotInParty = new List<ZGDfiMenuJobGetFriends.DataFriend>();
        foreach (var f in dataFriends)
        {
            if (!_partyPlayerIds.Contains(f.friendId))
            {
                friendsNotInParty.Add(f);
            }
        }
        return friendsNotInParty;
    }

    /// <summary>
    /// Friends in Menu status come first and InMatch friends follow, each group sorted by name;
    /// friends with any other status are dropped. Example: 2 Menu friends and 1 InMatch friend give
    /// 3 Data cells followed by 4 Empty cells, while 9 friends give 9 cells and no padding.
    /// </summary>
    private List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> GetFriendCellData(List<ZGDfiMenuJobGetFriends.DataFriend> dataFriends)
    {
        List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> listCellData = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();

        if (dataFriends.Count > 0)
        {
            PopupDataList(listCellData, dataFriends, TalmeTro.ZPlayerStatus.Menu);
            PopupDataList(listCellData, dataFriends, TalmeTro.ZPlayerStatus.InMatch);
        }

        if (listCellData.Count < maxVisibleEntriesCount)
        {
            for (int i = listCellData.Count; i < maxVisibleEntriesCount; i++)
            {
                listCellData.Add(new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Empty, null));
            }
        }

        return listCellData;
    }

    private void PopupDataList(List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> listCellData, List<ZGDfiMenuJobGetFriends.DataFriend> dataFriends, TalmeTro.ZPlayerStatus playerStatus)
    {
        // Filters to a single status and sorts only that group by friendName before appending it,
        // so calling this once per status keeps the groups apart.
        List<ZGDfiMenuJobGetFriends.DataFriend> playerStatusList = dataFriends.FindAll(item => item.status == playerStatus);
        IOrderedEnumerable<ZGDfiMenuJobGetFriends.DataFriend> dataFriendSorted = playerStatusList.OrderBy(item => item.friendName);
        foreach (ZGDfiMenuJobGetFriends.DataFriend it in dataFriendSorted)
        {
            ZGDfiMenuPanelFriendGenericCell.FriendCellData cellData = new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Data, it);
            listCellData.Add(cellData);
        }
    }

    #endregion

    #region Event Callback

    /// <summary>
    /// Any alert button finishes the job with ansCode false and the index of the button that was
    /// clicked.
    /// </summary>
    private void OnAlertViewButtonClick(ZGDfiAlertView alertView, int btnIndex)
    {
        Fetch(new ZGDfiJobShowAlert.Ans(false, btnIndex));
    }

    #endregion
}
