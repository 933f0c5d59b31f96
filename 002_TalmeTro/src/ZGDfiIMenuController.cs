/*
 * Menu controller contract. It covers queries for the shown screen and panels, panel toggling,
 * navigation by direction with or without a target screen type, delegate registration, and screen
 * locks pushed and popped per owner object.
 */
using UnityEngine;
using JalriNor.Model;

internal interface ZGDfiIMenuController
{
	// PROPERTIES
	ZGDfiMenuScreenBaseController screenShown { get; }
	ZGDfiMenuCharacterType curGamerCharacter { get; }

	// METHODS
	bool IsScreenShown(ZGDfiMenuScreenType screenType);
	bool IsPanelShown(ZGDfiMenuPanelType panelType);
	void HideAll();
	void ChangePanelState(ZGDfiMenuPanelType panelType, bool isShow);
	void NavigateWeak(ZDirWay dirWay, object context = null);
	void NavigateStrong(ZDirWay dirWay, ZGDfiMenuScreenType screenType, object context = null);
	void AddMenuDelegate(ZGDfiIMenuDelegate menuDelegate);
	void RemoveMenuDelegate(ZGDfiIMenuDelegate menuDelegate);
	ZGDfiMenuPanelBaseController GetPanelShown(ZGDfiMenuPanelType panelType);
	void PushScreenLock(object owner, bool value);
	void PopScreenLock(object owner);
}
