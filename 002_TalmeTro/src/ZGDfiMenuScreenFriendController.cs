/*
 * Controller for the friends screen, which swaps between the friend game panel and the friend
 * request panel. DoStart finds a manage-type select component on goPanelFriendManageTypeSelect,
 * whose choices can arrive at HandleFriendManageTypeSelect. That method maps each choice to a
 * panel type and shows it through menuController. DoShow preselects FrightFight, and DoHide clears
 * both the selection and the shown panel. The Find and Facebook buttons start jobs in coroutines.
 */
using System.Collections;
using UnityEngine;
using JalriNor.Model;
using JalriNor.Unity3d;

internal class ZGDfiMenuScreenFriendController :
	ZGDfiMenuScreenBaseController, 
	ZGDfiIMenuPanelFriendTypeSelectDelegate,
	ZGDfiIButtonDelegate<ZGDfiMenuScreenFriendBtn.BtnType>
{
	public GameObject goPanelFriendManageTypeSelect;

	public ZGDfiMenuPanelFriendGameController panelFriendGameController;
	public ZGDfiMenuPanelFriendRequestController panelFriendRequestController;

	public ZGDfiMenuBadgeFriendRequests badgeFriendRequests;

	private ZGDfiMenuPanelFriendManageTypeSelect _panelFriendManageTypeSelect;
	/// <summary>
	/// Panel currently shown. Unknown means no panel, so ShowPanel skips hiding.
	/// </summary>
	private ZGDfiMenuPanelType _panelShown;
	
	public override ZGDfiMenuScreenType screenType
	{
		get
		{
			return ZGDfiMenuScreenType.Friends;
		}
	}

	protected override void DoStart()
	{
		_panelFriendManageTypeSelect = goPanelFriendManageTypeSelect.TryGetScriptOfType<ZGDfiMenuPanelFriendManageTypeSelect>();
	}

	protected override void DoShow(object context)
	{
		_panelFriendManageTypeSelect.SelectFriendManageType(ZGDfiMenuFriendManageType.FrightFight);
	}

	protected override void DoHide()
	{
		base.DoHide ();
		ResetManageType ();
	}

	private void ShowPanel(ZGDfiMenuPanelType panelToShow)
	{
		// Hides the old panel before showing the new one, so only one of this screen's panels
		// stays open.
		if (_panelShown != ZGDfiMenuPanelType.Unknown)
		{
			menuController.ChangePanelState(_panelShown, false);
		}
		_panelShown = panelToShow;
		menuController.ChangePanelState(_panelShown, true);
	}

	private void OnPlayerFind()
	{
		StartCoroutine (CoPlayerFind ());
	}

	private IEnumerator CoPlayerFind()
	{
		// A coroutine started here stops if this object is deactivated or destroyed before the job
		// is fetched.
		ZGDfiJobShowAlertPlayerFind qu = new ZGDfiJobShowAlertPlayerFind();
		qu.Begin();
		
		// 等待执行结束
		while(!qu.isFetched)
		{
			yield return null;
		}
	}

	private void OnFacebook()
	{
		StartCoroutine (CoFacebookFriendInvite ());
	}

	private IEnumerator CoFacebookFriendInvite()
	{
		ZGDfiMenuJobFacebookFriendInvite jobFacebookFriendInvite = new ZGDfiMenuJobFacebookFriendInvite ();
		jobFacebookFriendInvite.Begin ();
		
		while(!jobFacebookFriendInvite.isFetched)
		{
			yield return null;
		}
	}
	private void ResetManageType()
	{
		_panelFriendManageTypeSelect.DeselectAll();
		menuController.ChangePanelState(_panelShown, false);
		// Resetting to Unknown lets the next selection, even of the same panel, pass the check in
		// HandleFriendManageTypeSelect.
		_panelShown = ZGDfiMenuPanelType.Unknown;
	}

	public void OnClick(ZGDfiMenuScreenFriendBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType) {
		case ZGDfiMenuScreenFriendBtn.BtnType.Back:
			menuController.NavigateWeak(ZDirWay.Backward);
			break;
		case ZGDfiMenuScreenFriendBtn.BtnType.Find:
			OnPlayerFind();
			break;
		case ZGDfiMenuScreenFriendBtn.BtnType.Facebook:
			OnFacebook();
			break;
		default:
			break;
		}
	}

	public void OnPress(ZGDfiMenuScreenFriendBtn.BtnType buttonType, bool isPressed)
	{
	}

	public void HandleFriendManageTypeSelect(ZGDfiMenuFriendManageType manageType)
	{
		// Example: Request maps to FriendRequest. A type whose panel is already shown is ignored.
		ZGDfiMenuPanelType panelType = manageType.GetPanelType();
		if (_panelShown != panelType)
		{
			ShowPanel(panelType);
		}
		
	}
}
