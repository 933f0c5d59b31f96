/*
 * Table cell for one friend in the invite list. DoAwake caches the name and status labels, the
 * background sprite and the button container by child path. SetData then shows the friend's name,
 * an in-match status, a background that alternates with isEven, and the invite button only for
 * friends in the menu. A click on Invite hands the stored friend to friendInviteSelectDelegate.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Unity3d;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

class ZGDfiMenuPanelFriendInviteCell : ZGDfiTableViewCell, ZGDfiIButtonDelegate<ZGDfiMenuPanelFriendInviteBtn.BtnType>
{
    #region Constant Field

    public ZGDfiIMenuPanelFriendInviteDelegate friendInviteSelectDelegate;

    /// <summary>
    /// Background sprites that SetData alternates by row parity.
    /// </summary>
    private const string sptBackNameEven = "spt_back18";
    private const string sptBackNameOdd = "spt_back19";

    #endregion

    #region Property

    private ZGDfiMenuJobGetFriends.DataFriend _dataFriend;

    private ZGDfiLabel _lblName;
    private ZGDfiLabel _lblStatus;
    private UISprite _sptBack;
    private Transform _trContainerBtn;

    #endregion

    protected override void DoAwake()
    {
        Transform lblNameT = gameObject.transform.Find("container_content/lbl_name");
        _lblName = lblNameT.GetComponent<ZGDfiLabel>();
        Transform lblStatusT = gameObject.transform.Find("container_content/lbl_status");
        _lblStatus = lblStatusT.GetComponent<ZGDfiLabel>();

        _trContainerBtn = gameObject.transform.Find("container_content/container_btn");

        Transform sptBack = gameObject.transform.Find("container_content/spt_back");
        _sptBack = sptBack.GetComponent<UISprite>();

        // The status starts blank; only SetData for an InMatch friend fills it.
        _lblStatus.text = string.Empty;
    }

    public void SetData(ZGDfiMenuJobGetFriends.DataFriend dataFriend, bool isEven)
    {
        _dataFriend = dataFriend;
        _lblName.text = dataFriend.friendName;

        if (dataFriend.status == TalmeTro.ZPlayerStatus.InMatch)
        {
            _lblStatus.SetLocalizedText(TalmeTro.ZLocUtility.String("menu_friend_status_in_match"));
        }
        else
        {
            // Cleared explicitly so that a cell set again with a different friend drops any
            // earlier in-match text.
            _lblStatus.text = string.Empty;
        }

        _sptBack.spriteName = isEven ? sptBackNameEven : sptBackNameOdd;

        // The invite button container is shown only for Menu status, so in-match friends cannot be
        // invited from this cell.
        ChangeBtnInviteState(dataFriend.status == TalmeTro.ZPlayerStatus.Menu);
    }

    public void ChangeBtnInviteState(bool shouldEnable)
    {
        _trContainerBtn.gameObject.SetActive(shouldEnable);
    }

    #region ZGDfiIButtonDelegate<ZGDfiMenuPanelFriendInviteBtn.BtnType> implementation

    public void OnClick(ZGDfiMenuPanelFriendInviteBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuPanelFriendInviteBtn.BtnType.Invite:
                // Passes on the friend most recently given to SetData.
                friendInviteSelectDelegate.HandleFriendInvite(_dataFriend);
                break;
            default:
                break;
        }
    }

    public void OnPress(ZGDfiMenuPanelFriendInviteBtn.BtnType buttonType, bool isPressed)
    {
    }

    #endregion
}
