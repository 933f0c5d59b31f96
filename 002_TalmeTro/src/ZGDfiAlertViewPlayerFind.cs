/*
 * Popup that looks up a player from a typed address and can send that player a friend invite.
 * DoStart caches the child labels, buttons and the activity indicator, then clears the labels and
 * locks Add. Find and Add each start a coroutine that locks both buttons, shows the indicator,
 * starts a job and polls it once per frame until it is fetched. The found player is kept in
 * _dataPlayer, which decides whether Add unlocks.
 */
using System;
using System.Collections;
using UnityEngine;
using TalmeTro;
using JalriNor.Skeleton;

internal class ZGDfiAlertViewPlayerFind : ZGDfiAlertView, ZGDfiIButtonDelegate<ZGDfiMenuPanelPlayerFindBtn.BtnType>
{
    public UIInput inputPlayer;

    private ZGDfiLabel _lblPlayer;
    private ZGDfiLabel _lblAddResult;
    private ZGDfiLabel _lblAlreadyFriend;
    private ZGDfiButton _btnAdd;
    private ZGDfiButton _btnFind;
    /// <summary>
    /// Result of the last lookup. It is null before any search and after a reset. CoFriendAdd reads
    /// its playerId.
    /// </summary>
    private ZGDfiMenuJobPlayerFind.DataPlayer _dataPlayer;

    private ZGDfiActivityIndicator _activityIndicator;

    protected override void DoStart()
    {
        Transform indicator = transform.Find("activity_indicator");       
        _activityIndicator = indicator.gameObject.GetComponent<ZGDfiActivityIndicator>();

        Transform trans = transform.Find("container_find_result/lbl_player");
        _lblPlayer = trans.GetComponent<ZGDfiLabel>();

        trans = transform.Find("container_find_result/lbl_already_friend");        
        _lblAlreadyFriend = trans.GetComponent<ZGDfiLabel>();

        trans = transform.Find("container_find_result/lbl_add_result");
        _lblAddResult = trans.GetComponent<ZGDfiLabel>();

        trans = transform.Find("btn_add");
        _btnAdd = trans.GetComponent<ZGDfiButton>();

        trans = transform.Find("btn_find");
        _btnFind = trans.GetComponent<ZGDfiButton>();

        _btnAdd.isLocked = true;

        _lblAddResult.text = string.Empty;
        _lblAlreadyFriend.text = string.Empty;
        _lblPlayer.text = string.Empty;
        _activityIndicator.Show(false);
    }

    private void PerformFriendAdd()
    {
        StartCoroutine(CoFriendAdd());
    }

    private void PerformFriendFind(string email)
    {
        StartCoroutine(CoFriendFind(email));
    }

    /// <summary>
    /// Hides the player name while busy. After the invite, the cached player is cleared and Add
    /// stays locked, so another Find is needed before a second invite.
    /// </summary>
    private IEnumerator CoFriendAdd()
    {
        _lblPlayer.gameObject.SetActive(false);
        ChangeControlsStates(true);
        // Lets one frame pass after the busy state is set, before the job starts.
        yield return null;

        // Reads _dataPlayer.playerId here, before ResetPlayerData below sets _dataPlayer to null.
        var jobFriendInvite = new ZGDfiMenuJoFriendInviteSendOrConfirm(_dataPlayer.playerId);
        jobFriendInvite.Begin();

        while (!jobFriendInvite.isFetched)
        {
            yield return null;
        }

        ResetPlayerData();
        // ChangeControlsStates(false) unlocks Add, so the assignment at the end relocks it.
        ChangeControlsStates(false);
        UpdateLblResult(jobFriendInvite.isSuccessful);
        _lblPlayer.gameObject.SetActive(true);
        _btnAdd.isLocked = true;
    }

    private void UpdateLblResult(bool isSuccess)
    {
        // On failure, the label is set to the text under key common_empty_string instead of the
        // request-sent text.
        ZGDfiLocalizedString text = isSuccess ? TalmeTro.ZLocUtility.String("alert_player_find_request_sent") : TalmeTro.ZLocUtility.String("common_empty_string");
        _lblAddResult.SetLocalizedText(text);
    }

    private IEnumerator CoFriendFind(string email)
    {
        _lblAddResult.text = string.Empty;
        ResetPlayerData();
        ChangeControlsStates(true);
        yield return null;

        if (email.IndexOf('@') == -1)
        {
            email = email + "@ou.ya";
        }

        var jobFriendFind = new ZGDfiMenuJobPlayerFind(email);
        jobFriendFind.Begin();

        while (!jobFriendFind.isFetched)
        {
            yield return null;
        }

        // Unlocks both buttons first. SetDataFriend then relocks Add unless a player other than a
        // friend or oneself was found.
        ChangeControlsStates(false);
        SetDataFriend(jobFriendFind.ans.dataPlayer);
    }

    /// <summary>
    /// Checks run in order: a player who is already a friend is reported as such even if the id is
    /// also the logged-in player's.
    /// </summary>
    private void SetDataFriend(ZGDfiMenuJobPlayerFind.DataPlayer dataPlayer)
    {
        _dataPlayer = dataPlayer;

        if (_dataPlayer != null)
        {
            _lblPlayer.text = _dataPlayer.playerName;

            if (_dataPlayer.isFriend)
            {
                _lblAlreadyFriend.SetLocalizedText(TalmeTro.ZLocUtility.String("alert_player_find_already_friend"));
                _btnAdd.isLocked = true;
            }
            else if (_dataPlayer.playerId == ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId)
            {
                _lblAlreadyFriend.SetLocalizedText(TalmeTro.ZLocUtility.String("alert_player_find_current_profile"));
                _btnAdd.isLocked = true;
            }
            else
            {
                _btnAdd.isLocked = false;
            }
        }
        else
        {
            _lblPlayer.SetLocalizedText(TalmeTro.ZLocUtility.String("alert_player_find_not_found"));
            _btnAdd.isLocked = true;
        }
    }

    /// <summary>
    /// isBusy true locks both buttons, and false unlocks both. Callers that need Add locked
    /// afterwards set it again.
    /// </summary>
    private void ChangeControlsStates(bool isBusy)
    {
        bool blockMenuButtons = true;
        _activityIndicator.Show(isBusy);

        _btnAdd.isLocked = isBusy == blockMenuButtons;
        _btnFind.isLocked = isBusy == blockMenuButtons;
    }

    private void ResetPlayerData()
    {
        _dataPlayer = null;
        _lblPlayer.text = string.Empty;
        _lblAlreadyFriend.text = string.Empty;
        _btnAdd.isLocked = true;
    }

    /// <summary>
    /// Find normalizes the input first: " Bob " becomes "bob". Other button types do nothing.
    /// </summary>
    public void OnClick(ZGDfiMenuPanelPlayerFindBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuPanelPlayerFindBtn.BtnType.Add:
                    PerformFriendAdd();
                    break;
            case ZGDfiMenuPanelPlayerFindBtn.BtnType.Find:
                    PerformFriendFind(inputPlayer.text.Trim().ToLower());
                    break;
        }
    }

    public void OnPress(ZGDfiMenuPanelPlayerFindBtn.BtnType buttonType, bool isPressed)
    {
    }
}
