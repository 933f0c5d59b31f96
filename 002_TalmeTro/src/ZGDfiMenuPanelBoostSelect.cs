/*
 * Fills a table view with boosts from the boost data storage on the "!context" object, building
 * each cell for the current character. When a cell is tapped, a locked boost shows an alert with
 * the level it needs. An unlocked boost is chosen only if the match master's boost module allows
 * it; otherwise a not-enough-coins alert offers a jump to the bank screen. Selection changes go to
 * the delegate on goBoostSelectDelegate as a boost, or as null when nothing is selected. Start
 * must run before the table asks for cells, because the storage and delegate are set there.
 */
using System; 
using System.Collections;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using TalmeTro;

internal class ZGDfiMenuPanelBoostSelect : MonoBehaviour,
                                     ZGDfiITableViewDataSource,
                                     ZGDfiITableViewDelegate {
    #region Exposed in Editor

    public GameObject goBoostSelectDelegate;
    public GameObject prefabCell;

    #endregion Exposed in Editor

    #region ZGDfiITableViewDataSource

    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, Int32 index) {
        // Each call instantiates a new cell from the prefab.
        GameObject go = (GameObject) Instantiate(prefabCell);
        ZGDfiMenuDataStorageBoost.DataBoost dataBoost = _dataStorageBoost.GetElementAtIndex(index);
        ZGDfiMenuPanelBoostSelectCell cell = go.GetComponent<ZGDfiMenuPanelBoostSelectCell>();
		NorroRel.ZCharacterType characterType = GetCharacterType();
		cell.SetDataBoost(characterType, dataBoost);
		// Every cell can be selected here; whether the boost is locked or affordable is checked in
		// OnTrySelectCell.
		cell.isSelectable = true;

        return cell;
    }

    public Int32 numberOfCellsInTableView {
        get {
            return _dataStorageBoost.count;
        }
    }
	
	#endregion ZGDfiITableViewDataSource

    #region ZGDfiITableViewDelegate

	/// <summary>
	/// Button indices of the not-enough-coins alert. Only index 1, the go-to-bank button, leads to
	/// navigation.
	/// </summary>
	private const Int32 _buttonIndexOkNotEnoughCoins = 0;
	private const Int32 _buttonIndexGoToBankNotEnoughCoins = 1;

	public void OnTrySelectCell(ZGDfiTableView tableView, Int32 index, out Boolean shouldBeSelected) {
		ZGDfiMenuPanelBoostSelectCell curCell = tableView.GetCellAtIndex(index) as ZGDfiMenuPanelBoostSelectCell;
		// Starts false, so a locked boost is never selected.
		shouldBeSelected = false;

		NorroRel.ZCharacterType characterType = GetCharacterType();
		if (!ZGDfiMenuBoostUtility.IsBoostLocked(characterType, curCell.dataBoost)) {
			shouldBeSelected = matchMasterModuleBoost.ShouldSelectBoost(curCell.dataBoost);
			if (!shouldBeSelected) {
				ZGDfiMenuDataStorageBoost.DataBoost prevDataBoost = matchMasterModuleBoost.dataBoost;
				// A missing boost counts as price 0. The previous boost's price is added back to
				// the coin total in the alert. For example, 40 coins, a previous boost worth 20
				// and a new one worth 100 show the price 100 against 60 coins.
				Int32 prevPrice = prevDataBoost == null ? 0 : prevDataBoost.GetValue <Int32>(ZDataKey.boostPrice);
				Int32 curPrice = curCell.dataBoost == null ? 0 : curCell.dataBoost.GetValue <Int32>(ZDataKey.boostPrice);
				StartCoroutine(CoShowAlertNotEnoughCoins(prevPrice, curPrice));
			}
		}
		else {
			// The message is formatted with the level from GetPlayerLevelForBoost, e.g. 25 for
			// boost index 3.
			ZGDfiAlertView.CreateAndShow(
				ZLocUtility.String("alert_view_title_boost_locked"),
				ZLocUtility.StringFormat("alert_view_message_boost_locked", ZGDfiMenuBoostUtility.GetPlayerLevelForBoost(curCell.dataBoost)),
				null, -1, true,
				ZLocUtility.String("menu_btn_ok"));

		}
	}

    public void OnDidTableChangeSelection(ZGDfiTableView tableView) {
        // Only the first selected index is used.
        if (tableView.selectedCellIndeces.Count >= 1) {
            Int32 indSelected = tableView.selectedCellIndeces[0];
            ZGDfiMenuDataStorageBoost.DataBoost dataBoost = _dataStorageBoost.GetElementAtIndex(indSelected);
            _boostSelectDelegate.HandleBoostSelect(dataBoost);
        }
        else {
            _boostSelectDelegate.HandleBoostSelect(null);
        }

    }

    #endregion ZGDfiITableViewDelegate

    #region Fields

    private ZGDfiMenuDataStorageBoost _dataStorageBoost;
    private ZGDfiIMenuPanelBoostSelectDelegate _boostSelectDelegate;
    private ZGDfiTableView _tableViewBoost;

    #endregion Fields

    #region MonoBehaviour

    public void Start() {
        // Needs a scene object named "!context" that carries the boost storage.
        _dataStorageBoost = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageBoost>();
        _tableViewBoost = GetComponent<ZGDfiTableView>();
        _boostSelectDelegate = goBoostSelectDelegate.TryGetScriptOfType <ZGDfiIMenuPanelBoostSelectDelegate>();
    }

    #endregion MonoBehaviour

    #region Properties

    private ZGDfiMatchMasterModuleBoost matchMasterModuleBoost {
        get {
            // Looks up the match master and its module on every access.
            return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleBoost>();
        }
    }

    private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa {
        get {
            return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>();
        }
    }

    #endregion properties

    #region Public methods

    public void SelectBoost(String boostId) {
        Int32 indSelected = -1;
        // Scans the cells for a matching boostId; if none matches, -1 is passed to
        // SelectCellAtIndex.
        for (Int32 ind = 0; ind < this.numberOfCellsInTableView; ++ind) {
            ZGDfiTableViewCell cellBase = _tableViewBoost.GetCellAtIndex(ind);
            ZGDfiMenuPanelBoostSelectCell cell = cellBase as ZGDfiMenuPanelBoostSelectCell;
            if (cell.dataBoost.boostId == boostId) {
                indSelected = ind;
                break;
            }
        }

        _tableViewBoost.SelectCellAtIndex(indSelected);
    }

    public void ClearSelection() {
        // DeselectAll is called only when something is selected.
        if (_tableViewBoost.selectedCellIndeces.Count > 0) {
            _tableViewBoost.DeselectAll();
        }
    }

    public void ReloadData() {
        _tableViewBoost.Reload();
    }

    #endregion Public methods
    
    #region Private / Protected

    private NorroRel.ZCharacterType GetCharacterType() {
        // Falls back to Wolf when no match master exists; otherwise uses the slot of the first
        // local player.
        NorroRel.ZCharacterType characterType = NorroRel.ZCharacterType.Wolf;
        if (ZGDfiMatchMaster.isExists()) {
            ZGDfiMatchMasterModuleFfa.PlayerData localPlayer = matchMasterModuleFfa.localPlayers[0];
            NorroRel.ZGpConfig.Slot slot = matchMasterModuleFfa.GetSlot(localPlayer.playerType.ToPlayerIndex());
            characterType = slot.characterType;
        }

        return characterType;
    }

	private static IEnumerator CoShowAlertNotEnoughCoins(Int32 curPrice, Int32 newPrice) {
		// curPrice receives the previous boost's price and newPrice the tapped boost's price.
		Int32 coinCountTotal = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coreSection.GetValue<Int32>("coin_count") + curPrice;
		ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_not_enough_coins"),
		                                                       ZLocUtility.StringFormat("alert_view_message_not_enough_coins_boost", newPrice, coinCountTotal),
		                                                       -1,
		                                                       true,
		                                                       ZLocUtility.String("menu_btn_cancel"),
		                                                       ZLocUtility.String("menu_btn_go_to_bank"));
		jobShowAlert.Begin();
		// Polls once per frame until the alert has an answer.
		while (!jobShowAlert.isFetched) { yield return null; }
		// Navigates to the bank only if the alert job succeeded and the go-to-bank button was
		// pressed.
		if (jobShowAlert.isSuccessful && jobShowAlert.ans.btnIndex == _buttonIndexGoToBankNotEnoughCoins) {
			ZScriptController<ZGDfiMenuController>.Find().NavigateStrong(JalriNor.Model.ZDirWay.Forward, ZGDfiMenuScreenType.Bank);
		}
	}
    #endregion Private / Protected
}
