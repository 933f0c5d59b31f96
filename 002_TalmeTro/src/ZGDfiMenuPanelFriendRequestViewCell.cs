/*
 * Displays one incoming friend request in a list row and forwards the player's accept or decline
 * to friendDelegate with the request's friend id. DoAwake caches the name label, state label and
 * background sprite. SetData must run before any click, since OnClick reads the stored request.
 * Rows alternate background sprites by the isEven flag, and DisableBtns hides the button container
 * so the row no longer answers.
 */
using UnityEngine;


using TalmeTro;

internal class ZGDfiMenuPanelFriendRequestViewCell : ZGDfiMenuPanelFriendGenericCell, ZGDfiIButtonDelegate<ZGDfiMenuPanelFriendRequestViewBtn.BtnType>
{
	#region ID

	private const string sptBackNameEven	= "spt_back18";
	private const string sptBackNameOdd		= "spt_back19";

	#endregion

	#region Overrides

	public override ZGDfiMenuPanelFriendGenericCell.DataFriendCellType friendCellType { get { return ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Data; } }

	#endregion

	#region Public

	/// <summary>
	/// Must be set before a button is clicked; OnClick calls it without a check.
	/// </summary>
	public ZGDfiIMenuPanelFriendRequestViewDelegate		friendDelegate;

	#endregion

	#region Protected

	protected override void		DoAwake ()
	{
		_lblName		= this.gameObject.transform.Find("container_content/lbl_name").GetComponent<ZGDfiLabel>();
		_lblState		= this.gameObject.transform.Find("container_content/lbl_state").GetComponent<ZGDfiLabel>();
		_sptBack		= this.gameObject.transform.Find("container_content/spt_back").GetComponent<UISprite>();

		// State text is cleared once at wake and is not set anywhere else in this class.
		_lblState.text = string.Empty;
	}

	#endregion

	#region Public

	public void	SetData (ZGDfiMenuJobGetRequests.DataRequest dataRequest, bool isEven)
	{
		_dataRequest		= dataRequest;

		_lblName.text		= _dataRequest.friendName;
		// isEven true picks spt_back18 and false picks spt_back19, giving striped rows.
		_sptBack.spriteName	= isEven ? sptBackNameEven : sptBackNameOdd;
	}

	public void	DisableBtns ()
	{
		this.gameObject.transform.Find("container_content/container_btn").gameObject.SetActive(false);
	}

	#endregion

	#region Privates

	ZGDfiMenuJobGetRequests.DataRequest	_dataRequest;

	ZGDfiLabel							_lblName;
	ZGDfiLabel							_lblState;
	UISprite							_sptBack;

	#endregion

	#region ZGDfiIButtonDelegate<ZGDfiMenuPanelFriendRequestViewBtn.BtnType> impl

	public void		OnClick (ZGDfiMenuPanelFriendRequestViewBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
			case ZGDfiMenuPanelFriendRequestViewBtn.BtnType.Accept:
				friendDelegate.HandleFriendAccept(_dataRequest.friendId);
				return;
				
			case ZGDfiMenuPanelFriendRequestViewBtn.BtnType.Decline:
				friendDelegate.HandleFriendReject(_dataRequest.friendId);
				return;

			// Any other button type is ignored.
			default:
				return;
		}	
	}

	public void		OnPress (ZGDfiMenuPanelFriendRequestViewBtn.BtnType buttonType, bool isPressed)
	{
	}

	#endregion
}
