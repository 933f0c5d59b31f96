/*
 * Fills a picker view with opponent cells and reports picks to a delegate object. Awake chooses a
 * data storage on the "!context" object by game type, and that storage supplies both the cell
 * count and each cell's data. SelectOpponent finds a cell by its type and reloads the picker on
 * that cell. In the other direction, picker selection changes become opponent types, which reach
 * the delegate only when the type differs from the last one seen.
 */
using UnityEngine;

using JalriNor.Unity3d;

using NorroRel;
using TalmeTro;


class ZGDfiMenuPanelOpponentSelectOld : MonoBehaviour, ZGDfiIPickerViewDataSource, ZGDfiIPickerViewDelegate {
    public GameObject goOpponentSelectDelegate;

    public GameObject prefabOpponent;
    public NorroRel.ZMediumType gameType;

    private ZGDfiMenuAbstractDataStorageOpponent _dataStorageOpponent;
    private ZGDfiIMenuPanelOpponentSelectDelegate _opponentSelectDelegate;
    private GameObject _context;
    private ZGDfiMenuOpponentType _opponentType;

    private ZGDfiPickerView _pickerView;

    public void Awake() {
        _context = GameObject.Find("!context");

        // Only Network and Local pick a storage; any other game type leaves it null.
        switch (gameType) {
            case NorroRel.ZMediumType.Network:
                _dataStorageOpponent = _context.GetComponent<ZGDfiMenuDataStorageOpponentOnline>();
                break;

            case NorroRel.ZMediumType.Local:
                _dataStorageOpponent = _context.GetComponent<ZGDfiMenuDataStorageOpponentLocal>();
                break;
        }

        _opponentSelectDelegate = goOpponentSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelOpponentSelectDelegate>();

        _pickerView = GetComponent<ZGDfiPickerView>();
    }

    public void SelectOpponent(ZGDfiMenuOpponentType opponentType) {
        // Storing the type first means a later change event for the same type is not passed to the
        // delegate.
        this._opponentType = opponentType;

        // Stays -1 when no cell has the requested type, and that value is still passed to the
        // picker.
        int index = -1;
        for (int i = 0; i < numberOfCellsInPickerView; ++i) {
            ZGDfiPickerViewCell cell = _pickerView.GetCellAtIndex(i);

            ZGDfiMenuPanelOpponentSelectCell opponentSelectCell = cell as ZGDfiMenuPanelOpponentSelectCell;
            if (opponentSelectCell.opponentType == opponentType) {
                index = i;
                break;
            }
        }

        _pickerView.ReloadAndSelectCellAtIndex(index);
    }

    #region ZGDfiIPickerViewDataSource implementation

    public ZGDfiPickerViewCell GetPickerViewCell(ZGDfiPickerView pickerView, int index) {
        // A new prefab instance is created on every call; the picker gets the cell component, not
        // the object.
        GameObject go = (GameObject)Instantiate(prefabOpponent);
        ZGDfiMenuAbstractDataStorageOpponent.DataOpponent data = _dataStorageOpponent.GetElementAtIndex(index);

        ZGDfiMenuPanelOpponentSelectCell cell = go.GetComponent<ZGDfiMenuPanelOpponentSelectCell>();
        cell.SetOpponentData(data);

        return cell;
    }

    public int numberOfCellsInPickerView {
        get { return _dataStorageOpponent.Count; }
    }

    #endregion

    #region ZGDfiIPickerViewDelegate implementation

    public void OnDidPickerChangeSelection(ZGDfiPickerView pickerView) {
        ZGDfiMenuAbstractDataStorageOpponent.DataOpponent data = _dataStorageOpponent.GetElementAtIndex(pickerView.selectedCell.index);
        // Comparing with the stored type stops repeat notifications when the selection moves to a
        // cell of the same type.
        if (_opponentType != data.oppponentType) {
            _opponentType = data.oppponentType;
            _opponentSelectDelegate.HandleOpponentSelect(_opponentType);
        }
    }

    public void OnScrollBegin() {
    }

    public void OnScrollEnd() {
    }

    #endregion
}
