/*
 * Draws one row of the server list: a localized server name plus two child objects that swap
 * visibility with the selection state. The owning panel sets serverSelectDelegate and the server
 * data right after creating the cell, so DoAwake does only child lookups and sets the unselected
 * look. The table's Select and Deselect calls reach DoSelect and DoDeselect, and the Select
 * button's click hands this row's region to the delegate.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Photon;
using JalriNor.Skeleton;

internal class ZGDfiMenuPanelServerSelectCell : ZGDfiTableViewCell, ZGDfiIButtonDelegate<ZGDfiMenuPanelServerSelectBtn.BtnType> {
    public ZGDfiIMenuPanelServerSelectDelegate serverSelectDelegate;

    private ZGDfiMenuDataStorageServer.DataServer _dataServer;
    private Transform _trContainerSelect;                                                                   // Таблица выбора серверов
    private Transform _trLblSelected;                                                                       // Лейбл статуса сервера
    private ZGDfiLabel _lblServer;                                                                          // Лейбл сервера

	public bool isCurrentServer {
		get {
			// True when this row's region equals lastServer held by the shared
			// ZGDfiAppVariablesManager.
			return _dataServer.serverRegion == ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer;
		}
	}

	public ZPhotonServerRegion serverRegion {
		get {
			return _dataServer.serverRegion;
		}
	}
    
    protected override void DoAwake() {
        _trContainerSelect = gameObject.transform.Find("container_select");
        _trLblSelected = gameObject.transform.Find("lbl_selected");
        var trLblServer = gameObject.transform.Find("lbl_server");
        _lblServer = trLblServer.GetComponent<ZGDfiLabel>();

        // Starts unselected: container_select shown, lbl_selected hidden.
        ChangeSelectionState(false);
    }
    
    protected override void DoDeselect() {
        ChangeSelectionState(false);
    }

    protected override void DoSelect() {
        ChangeSelectionState(true);
    }

    // Change server
    public void SetDataServer(ZGDfiMenuDataStorageServer.DataServer dataServer) {
        _dataServer = dataServer;

        // nameKey is a localization key, resolved to display text here.
        _lblServer.SetLocalizedText(ZLocUtility.String(_dataServer.nameKey));
    }

    #region private
    private void ChangeSelectionState(bool isSelected) {
        var targetActivity = true;
		// The two children are kept in opposite states: container_select while unselected,
		// lbl_selected while selected.
		_trContainerSelect.gameObject.SetActive(!isSelected);
        _trLblSelected.gameObject.SetActive(isSelected == targetActivity);
    }
    #endregion

    #region ZGDfiIButtonDelegate implementation
    public void OnClick(ZGDfiMenuPanelServerSelectBtn.BtnType buttonType, object buttonTag) {
        switch (buttonType) {
            case ZGDfiMenuPanelServerSelectBtn.BtnType.Select:
                serverSelectDelegate.HandleServerSelect(_dataServer.serverRegion);
                break;
        }
    }
    public void OnPress(ZGDfiMenuPanelServerSelectBtn.BtnType buttonType, bool isPressed) {
    }
    #endregion
}
