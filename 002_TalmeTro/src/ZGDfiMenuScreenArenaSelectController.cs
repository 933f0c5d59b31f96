/*
 * Runs the arena selection screen. The arena panel reports picks through HandleArenaSelect, which
 * updates the selected-arena display. Back and Next write that arena to the match master's arena
 * module and navigate. DoShow sets the title depending on whether an online module exists and
 * installs grid move rules, which DoHide removes. A subscription to the menu-screen-start event
 * lets the screen reload its panel when an FFA setup screen starts with a different arena in the
 * module.
 */
using System;
using UnityEngine;
using JalriNor.Unity3d;
using JalriNor.Skeleton;
using JalriNor.Model;

internal class ZGDfiMenuScreenArenaSelectController : ZGDfiMenuScreenBaseController,
                                                      ZGDfiIMenuPanelArenaSelectDelegate,
                                                      ZGDfiIButtonDelegate <ZGDfiMenuScreenArenaSelectBtn.BtnType> {
    #region Constants

    private const Int32 buttonIndexCancel = 0;
    private const Int32 buttonIndexOk = 1;

    #endregion Constants

    #region Exposed in Editor

    public GameObject goPanelArenaSelect;
    public GameObject goArenaSelected;
    /// <summary>
    /// Whatever is assigned in the editor is replaced in DoStart by the label at
    /// container_top/lbl_message.
    /// </summary>
    public ZGDfiLabel _lblTitle;

    #endregion Exposed in Editor

    #region Properties

    public override ZGDfiMenuScreenType screenType {
        get {
            return ZGDfiMenuScreenType.ArenaSelect;
        }
    }

    private ZGDfiMatchMasterModuleArena matchMasterModuleArena {
        get {
            return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleArena>();
        }
    }

    #endregion Properties

    #region Fields

    private ZGDfiMenuPanelArenaSelect _panelArenaSelect;
    private ZGDfiMenuDataStorageArena _dataStorage;
    private ZGDfiMenuArenaSelected _arenaSelected;

    #endregion Fields

    #region Private / Protected

    protected override void DoStart() {
        GameObject goContext = GameObject.Find("!context");
        _dataStorage = goContext.GetComponent<ZGDfiMenuDataStorageArena>();
        _panelArenaSelect = goPanelArenaSelect.TryGetScriptOfType<ZGDfiMenuPanelArenaSelect>();
        _arenaSelected = goArenaSelected.TryGetScriptOfType<ZGDfiMenuArenaSelected>();
        Transform tfLblMessage = this.transform.Find("container_top/lbl_message");
        _lblTitle = tfLblMessage.GetComponent <ZGDfiLabel>();

        // The screen starts with no arena shown.
        _arenaSelected.SetArena(null);
        // Matched by the unsubscription in DoOnDestroy.
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart += OnMenuScreenStart;
    }

    protected override void DoOnDestroy() {
        // Unsubscribes only while the dispatcher instance still exists.
        if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart -= OnMenuScreenStart;
        }
    }

    protected override void DoShow(object context) {
        String strTitleStringId = String.Empty;
        // The title reads as a vote when an online module is present, and as a plain selection
        // otherwise.
        if (ZGDfiMatchMaster.Find().TryGetModule <ZGDfiMatchMasterModuleOnline>() != null) {
            strTitleStringId = "menu_arena_title_vote";
        }
        else {
            strTitleStringId = "menu_arena_title_select";
        }
        _lblTitle.SetLocalizedText(TalmeTro.ZLocUtility.String(strTitleStringId));
        // The rules test ratios of a move vector. Up and Down accept |x/y| under 2.1, Left and
        // Right |y/x| only under 0.1. For example, (1, 1) has ratio 1, so it passes Up and Down
        // but not Left and Right.
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.AddMoveRule(ZDirQuad.Up, k => Mathf.Abs(k.x / k.y) < 2.1f);
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.AddMoveRule(ZDirQuad.Right, k => Mathf.Abs(k.y / k.x) < 0.1f);
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.AddMoveRule(ZDirQuad.Down, k => Mathf.Abs(k.x / k.y) < 2.1f);
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.AddMoveRule(ZDirQuad.Left, k => Mathf.Abs(k.y / k.x) < 0.1f);
    }

    protected override void DoHide() {
        // Removes all four rules added in DoShow, so they apply only while this screen is shown.
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.RemoveMoveRule(ZDirQuad.Up);
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.RemoveMoveRule(ZDirQuad.Right);
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.RemoveMoveRule(ZDirQuad.Down);
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.RemoveMoveRule(ZDirQuad.Left);
    }

    private void OnMenuScreenStart(ZGDfiMenuScreenType screenType) {
        // The event fires for every screen; this acts only when a match master exists and an FFA
        // setup screen (online or local) starts.
        if (ZGDfiMatchMaster.isExists()) {
            if (screenType == ZGDfiMenuScreenType.SetupFfaOnline ||
                screenType == ZGDfiMenuScreenType.SetupFfaLocal) {
                ZGDfiPickerViewCell cell = _panelArenaSelect.GetSelectedCell();
                if (cell != null) {
                    ZGDfiMenuPanelArenaSelectCell arenaCell = cell as ZGDfiMenuPanelArenaSelectCell;
                    // Reloads the panel only when its selected arena differs from the module's
                    // arena, so the panel matches the module.
                    if (arenaCell != null && arenaCell.arenaType != this.matchMasterModuleArena.arenaType) {
                        _panelArenaSelect.ReloadDataAndSelectArena(this.matchMasterModuleArena.arenaType);
                    }
                }
            }
        }
    }

    #endregion Private / Protected

    #region Click, Press

    public void OnClick(ZGDfiMenuScreenArenaSelectBtn.BtnType buttonType, object buttonTag) {
        switch (buttonType) {
        case ZGDfiMenuScreenArenaSelectBtn.BtnType.Back:
            // Back also commits the displayed arena, so leaving in either direction keeps the
            // choice.
            matchMasterModuleArena.SetArenaType(_arenaSelected.arenaType);
            this.menuController.NavigateWeak(ZDirWay.Backward);
            break;

        case ZGDfiMenuScreenArenaSelectBtn.BtnType.Next:
            matchMasterModuleArena.SetArenaType(_arenaSelected.arenaType);
            this.menuController.NavigateWeak(ZDirWay.Forward);
            break;
		default:
			break;
        }
    }

    /// <summary>
    /// Presses are ignored; only clicks act.
    /// </summary>
    public void OnPress(ZGDfiMenuScreenArenaSelectBtn.BtnType buttonType, bool isPressed) {
    }

    #endregion Click, Press

    #region ZGDfiIMenuPanelArenaSelectDelegate

    public void HandleArenaSelect(ZGDfiMenuArenaType arenaType) {
        // Fetches arena data from storage only when the picked type differs from the one already
        // shown.
        if (_arenaSelected.arenaType != arenaType) {
            _arenaSelected.SetArena(_dataStorage[arenaType]);
        }
    }

    #endregion ZGDfiIMenuPanelArenaSelectDelegate
}
/// <summary>
/// Button type whose clicks arrive at the controller's OnClick as Back or Next.
/// </summary>
internal class ZGDfiMenuScreenArenaSelectBtn : ZGDfiButtonT<ZGDfiMenuScreenArenaSelectBtn.BtnType>
{
    #region ZGDfiButtonT
	public enum BtnType {
		Back,
		Next,
    }
    #endregion ZGDfiButtonT
}
