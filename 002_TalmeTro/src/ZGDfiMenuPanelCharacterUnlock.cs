/*
 * Lists characters to unlock in a table view and opens an info alert for a character. The table's
 * cells are the existing children of a child named table. Start caches that transform, the
 * character data storage on the scene object named !context, and the table view on this object.
 * The table view pulls each cell through GetTableViewCell, which fills it from storage using the
 * cell's own character type. Selection is always allowed, and characterType reports the first
 * selected cell.
 */
using System;
using UnityEngine;
using JalriNor.Unity3d;
using FF.Utility;

internal class ZGDfiMenuPanelCharacterUnlock : MonoBehaviour, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate, ZGDfiIButtonDelegate<ZGDfiMenuPanelCharacterUnlockBtn.BtnType>
{
    #region Constants

    private const int buttonIndexOk = 0;
    private const int buttonIndexCancel = 1;

    #endregion

    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiTableView _tableViewCharacter;

    private Transform _trTable;

    #region READ-ONLY properties

    /// <summary>
    /// Reads the first entry of the table's selection and casts it to this panel's cell type, so at
    /// least one cell must be selected.
    /// </summary>
    public ZGDfiMenuCharacterType characterType
    {
        get
        {
            ZGDfiTableViewCell cellSelected = this._tableViewCharacter.selectedCells[0];

            ZGDfiMenuPanelCharacterUnlockCell panelCharacterUnlockCell = cellSelected as ZGDfiMenuPanelCharacterUnlockCell;

            return panelCharacterUnlockCell.characterType;
        }
    }

    #endregion

    #region MonoBehaviour callback methods

    public void Start()
    {
        this._trTable = this.gameObject.transform.Find("table");

        GameObject goContext = GameObject.Find("!context");
        this._dataStorageCharacter = goContext.GetComponent<ZGDfiMenuDataStorageCharacter>();
        this._tableViewCharacter = this.GetComponent<ZGDfiTableView>();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Selects the cell at index 0, so characterType has a selection to read right after the screen
    /// is shown.
    /// </summary>
    public void ReloadDataAndSelectDefault()
    {
        this._tableViewCharacter.SelectCellAtIndex(0);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Every index, whether OK, cancel or any other, is handled by doing nothing, so closing the
    /// info alert has no effect here.
    /// </summary>
    private static void DoClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex)
    {
        switch (buttonIndex)
        {
            case buttonIndexOk:
                break;
            case buttonIndexCancel:
                break;
            default:
                break;
        }
    }

    #endregion

    #region ZGDfiITableViewDataSource

    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
    {
        Transform trCell = this._trTable.transform.GetChild(index);
        ZGDfiMenuPanelCharacterUnlockCell cell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelCharacterUnlockCell>();
        // SET DATA
        ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter = this._dataStorageCharacter[cell.characterType];
        cell.SetDataCharacter(dataCharacter);
        return cell;
    }

    public int numberOfCellsInTableView
    {
        get { return this._trTable.childCount; }
    }

    #endregion

    #region ZGDfiITableViewDelegate

    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
        shouldBeSelected = true;
    }

    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {
        if (tableView.selectedCellIndeces.Count == 1)
        {
            ZGDfiTableViewCell cellSelected = tableView.selectedCells[0];

            ZGDfiMenuPanelCharacterUnlockCell panelCharacterUnlockCell = cellSelected.gameObject.GetComponent<ZGDfiMenuPanelCharacterUnlockCell>();
        }
    }

    #endregion

    #region ZGDfiIButtonDelegate<ZGDfiMenuPanelCharacterUnlockBtn.BtnType>

    public void OnClick(ZGDfiMenuPanelCharacterUnlockBtn.BtnType buttonType, object buttonTag)
    {
        // The tag is the enum id string written by the button's DoStart. It is parsed back into
        // the character type here, so both sides must use ZEnumUtility's id form.
        ZGDfiMenuCharacterType characterType = (ZGDfiMenuCharacterType)ZEnumUtility.FromEnumId(typeof(ZGDfiMenuCharacterType), buttonTag.ToString());
        ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter = this._dataStorageCharacter[characterType];

        ZGDfiLocalizedString characterName = TalmeTro.ZLocUtility.String(dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterNameFullKey));
        ZGDfiLocalizedString characterDescription = TalmeTro.ZLocUtility.String(dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterDescriptionKey));
        string characterIcon = dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge2);

        // The alert receives the localized full name, the description and the second large icon,
        // plus a single label from the menu_btn_ok key.
        ZGDfiAlertView.CreateAlertViewCharacterInfo(characterName, characterDescription, characterIcon, DoClickedBtnAtIndex, buttonIndexCancel, TalmeTro.ZLocUtility.String("menu_btn_ok"));
    }

    public void OnPress(ZGDfiMenuPanelCharacterUnlockBtn.BtnType buttonType, bool isPressed)
    {
        
    }

    #endregion
}
