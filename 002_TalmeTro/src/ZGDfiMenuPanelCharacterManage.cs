/*
 * Runs a table of character cells for a character management panel. It acts as the table's data
 * source and delegate, and it handles the purchase button. Slots 0 to 3 are mapped to fixed
 * character types in Start. The cells are the children of the "table" child, so that child count
 * is the cell count. Selecting a single cell reports its character to the delegate found on
 * goPlayerSelectDelegate. Purchase opens an unlock alert whose button index picks the currency. A
 * coroutine then runs a purchase job and, on success, refreshes the cell and notifies the
 * delegate.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Skeleton;
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelCharacterManage : MonoBehaviour, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate, ZGDfiIButtonDelegate<ZGDfiMenuPanelPlayerSelectBtn.BtnType> {
    /// <summary>
    /// These indexes follow the alert's button order: premium price title first, coin price title
    /// second, and close at index 2 (indexBtnClose: 2 in OnClick).
    /// </summary>
    private const int buttonIndexPurchasePremium = 0;
    private const int buttonIndexPurchaseCoin = 1;
    private const int buttonIndexCancel = 2;
    public GameObject goPlayerSelectDelegate;

    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiTableView _tableViewCharacter;
    private Transform _trTable;
    private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
    private ZGDfiIMenuPanelCharacterManageDelegate _characterManageDelegate;

    /// <summary>
    /// Keyed by slot index, despite its name. Only slots 0 to 3 are filled, so a table with more
    /// than four children makes the Dictionary indexer throw KeyNotFoundException.
    /// </summary>
    private readonly IDictionary<int, ZGDfiMenuCharacterType> _characterToSlot =
        new Dictionary<int, ZGDfiMenuCharacterType>();

    /// <summary>
    /// Reads the first selected cell, so at least one cell must be selected. The "as" cast yields
    /// null if that cell is not a ZGDfiMenuPanelCharacterManageCell.
    /// </summary>
    public ZGDfiMenuCharacterType characterType {
        get {
            var cell = _tableViewCharacter.selectedCells[0];
            var characterCell = cell as ZGDfiMenuPanelCharacterManageCell;
            return characterCell.characterType;
        }
    }

    /// <summary>
    /// The data storage and the purchase factory both come from the scene object named "!context".
    /// </summary>
    public void Start() {
        _trTable = gameObject.transform.Find("table");
        _dataStorageCharacter = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
        _tableViewCharacter = GetComponent<ZGDfiTableView>();
        _jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
        _characterManageDelegate = goPlayerSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelCharacterManageDelegate>();
        _characterToSlot.Add(0, ZGDfiMenuCharacterType.Wolf);
        _characterToSlot.Add(1, ZGDfiMenuCharacterType.Grim);
        _characterToSlot.Add(2, ZGDfiMenuCharacterType.Vampire);
        _characterToSlot.Add(3, ZGDfiMenuCharacterType.Bigfoot);
    }

    #region public

    /// <summary>
    /// None and Random fall back to index 0. Any other type is looked up by scanning the cells,
    /// which gives -1 when no cell holds that character.
    /// </summary>
    public void ReloadDataAndSelectDefault(ZGDfiMenuCharacterType characterType) {
        ReloadCells();

        var defaultIndex = 0;
        if (characterType != ZGDfiMenuCharacterType.None &&
            characterType != ZGDfiMenuCharacterType.Random) {
            defaultIndex = GetCellCharacterIndex(characterType);
        }
        _tableViewCharacter.SelectCellAtIndex(defaultIndex);
    }

    #endregion

    #region private

    /// <summary>
    /// Keeps the selection frame on the first selected index while every cell gets fresh data. A
    /// selectedIndex of -1 matches no cell, so all cells are drawn unselected.
    /// </summary>
    private void ReloadCells() {
        var selectedIndex = -1;
        if (_tableViewCharacter.selectedCellIndeces.Count > 0) {
            selectedIndex = _tableViewCharacter.selectedCellIndeces[0];
        }
        for (var i = 0; i < numberOfCellsInTableView; i++) {
            var cell = _tableViewCharacter.GetCellAtIndex(i);
            var characterCell = cell as ZGDfiMenuPanelCharacterManageCell;
            var characterType = _characterToSlot[i];
            var dataCharacter = _dataStorageCharacter[characterType];
            characterCell.SetDataCharacter(dataCharacter, i == selectedIndex);
        }
    }

    private void TryPurchase(ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType) {
        StartCoroutine(CoPurchase(characterType: characterType, currencyType: currencyType));
    }

    /// <summary>
    /// Polls isFetched once per frame until the job finishes. A failed purchase changes nothing on
    /// screen. The character type is converted to the gameplay type the factory expects.
    /// </summary>
    private IEnumerator CoPurchase(ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType) {
        var jobCharacterPurchase = _jobPurchaseFactory.CreateJobPurchaseCharacter(characterType.ToGpCharacterType(),
            currencyType: currencyType, sourceId: string.Empty);
        jobCharacterPurchase.Begin();
        while (!jobCharacterPurchase.isFetched) {
            yield return null;
        }
        if (jobCharacterPurchase.isSuccessful) {
            UpdatePlayerCell(characterType);
        }
    }

    /// <summary>
    /// The bought character's cell is redrawn as selected, and only then is the delegate told about
    /// the purchase.
    /// </summary>
    private void UpdatePlayerCell(ZGDfiMenuCharacterType characterType) {
        var dataCharacter = _dataStorageCharacter[characterType];
        var index = GetCellCharacterIndex(characterType);
        var cell = _tableViewCharacter.GetCellAtIndex(index);
        var characterCell = cell as ZGDfiMenuPanelCharacterManageCell;
        characterCell.SetDataCharacter(dataCharacter, isSelected: true);
        _characterManageDelegate.HandleCharacterPurchase(characterType);
    }

    /// <summary>
    /// Linear scan over the cells. Returns the first match, or -1 when no cell has the type.
    /// </summary>
    private int GetCellCharacterIndex(ZGDfiMenuCharacterType characterType) {
        var index = -1;
        for (var i = 0; i < numberOfCellsInTableView; i++) {
            var characterCell = _tableViewCharacter.GetCellAtIndex(i) as ZGDfiMenuPanelCharacterManageCell;
            if (characterCell.characterType == characterType) {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// characterType is read from the current selection at click time, not at the moment the alert
    /// opened. Cancel, and any index other than 0 or 1, does nothing.
    /// </summary>
    private void DoClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex) {
        switch (buttonIndex) {
            case buttonIndexPurchasePremium: {
                TryPurchase(characterType: characterType, currencyType: ZGDfiMenuCurrencyType.Premium);
                break;
            }
            case buttonIndexPurchaseCoin: {
                TryPurchase(characterType: characterType, currencyType: ZGDfiMenuCurrencyType.Coin);
                break;
            }
            case buttonIndexCancel: {
                break;
            }
        }
    }
    #endregion

    #region implement ZGDfiITableViewDataSource

    /// <summary>
    /// Each cell is a child of "table" at the same index. It is always filled as unselected;
    /// ReloadCells and UpdatePlayerCell set the selected state later.
    /// </summary>
    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index) {
        var trCell = _trTable.transform.GetChild(index);
        var cell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelCharacterManageCell>();
        var characterType = _characterToSlot[index];
        var dataCharacter = _dataStorageCharacter[characterType];
        cell.SetDataCharacter(dataCharacter, isSelected: false);
        return cell;
    }

    public int numberOfCellsInTableView {
        get { return _trTable.childCount; }
    }

    #endregion

    #region implement ZGDfiTableViewDelegate

    /// <summary>
    /// Every cell may be selected.
    /// </summary>
    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected) {
        shouldBeSelected = true;
    }

    /// <summary>
    /// Only a single-cell selection is reported. Zero or several selected cells send nothing.
    /// </summary>
    public void OnDidTableChangeSelection(ZGDfiTableView tableView) {
        if (tableView.selectedCellIndeces.Count == 1) {
            var cell = tableView.selectedCells[0];
            var characterCell = cell.gameObject.GetComponent<ZGDfiMenuPanelCharacterManageCell>();
            _characterManageDelegate.HandleCharacterSelect(characterCell.characterType);
        }
    }

    #endregion

    #region implement ZGDfiButtonDelegate<ZGDfiMenuPanelPlayerSelectBtn.BtnType>

    /// <summary>
    /// The selected character's data is looked up before the switch, so a selection must exist for
    /// any button type. The two button titles format the premium and coin prices with
    /// "common_format_string".
    /// </summary>
    public void OnClick(ZGDfiMenuPanelPlayerSelectBtn.BtnType buttonType, object buttonTag) {
        var dataCharacter = _dataStorageCharacter[characterType];
        switch (buttonType) {
            case ZGDfiMenuPanelPlayerSelectBtn.BtnType.Purchase: {
                var pricePremium = dataCharacter.GetValue<int>(TalmeTro.ZDataKey.characterPricePremium);
                var priceCoin = dataCharacter.GetValue<int>(TalmeTro.ZDataKey.characterPriceCoin);
                var characterName = TalmeTro.ZLocUtility.String(dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterNameFullKey));
                var description = TalmeTro.ZLocUtility.String(dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterDescriptionKey));
                var sptCharacterFace = dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge2);
                ZGDfiAlertView.CreateAlertViewCharacterUnlock(characterName, description, sptCharacterFace, DoClickedBtnAtIndex,
                indexBtnClose: 2,
                btnTitles: new[] {
          TalmeTro.ZLocUtility.StringFormat("common_format_string", pricePremium),
          TalmeTro.ZLocUtility.StringFormat("common_format_string", priceCoin)
        }
                );
                break;
            }
        }
    }

    public void OnPress(ZGDfiMenuPanelPlayerSelectBtn.BtnType buttonType, bool isPressed) {
    }

    #endregion
}
