/*
 * Builds the server list shown by a ZGDfiTableView and turns table selections into server-region
 * choices. Awake finds the server data storage on the "!context" object, the table on this same
 * object and the outer delegate on goServerSelectDelegate. As data source, the class makes one
 * cell per stored server; as table delegate, it approves every selection and passes the selected
 * server's region outward. Cells report their own button clicks back through HandleServerSelect,
 * which forwards to the same outer delegate, so both routes end in one HandleServerSelect call.
 */
using UnityEngine;
using JalriNor.Photon;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelServerSelect : MonoBehaviour
    , ZGDfiIMenuPanelServerSelectDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate {
    private const int _outerGroupIndex = 1;                                                 // Индекс 2й группы.
    
    public GameObject goServerSelectDelegate;                                               // Делегат выбора сервера
    public GameObject prefabCell;
    
    private ZGDfiMenuDataStorageServer _dataStorageServer;                                  // Данные серверов
    private ZGDfiIMenuPanelServerSelectDelegate _serverSelectDelegate;                      // Делегат выбора сервера;
    
    #region tableview
    private ZGDfiTableView _tableViewServer;
    #endregion
    
    // Assign data storage & table view
    public void Awake() {
        _dataStorageServer = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageServer>();

        _tableViewServer = GetComponent<ZGDfiTableView>();
        _serverSelectDelegate = goServerSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelServerSelectDelegate>();
    }
    
    #region ZGDfiIMenuPanelServerSelectDelegate
    // Select server
    public void SelectServer(ZPhotonServerRegion serverRegion) {
        // -1 is left only when no cell carries the requested region; the search stops at the first
        // match, so with regions A, B, C and B requested the result is 1.
        var indexDefault = -1;

        for (var i = 0; i < numberOfCellsInTableView; i++) {
            var cell = _tableViewServer.GetCellAtIndex(i);
            var cellServerSelect = cell as ZGDfiMenuPanelServerSelectCell;

            if (cellServerSelect.serverRegion == serverRegion) {
                indexDefault = i;
                break;
            }
        }

        // Selection goes through the table, which then calls OnDidTableChangeSelection, so the
        // outer delegate also hears about this selection.
        _tableViewServer.SelectCellAtIndex(indexDefault);
    }

    // Reload data
    public void ReloadData() {
        _tableViewServer.Reload();
    }
    #endregion

    #region implicit ZGDfiITableViewDataSource implementation
    // Cell content
    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index) {
        var cellInstance = (GameObject)Instantiate(prefabCell);
        // The cell and every child are moved onto this panel's layer.
        ZGDfiMenuTools.SetChildLayerMaskRecursively(cellInstance, gameObject.layer);

        var dataServer = _dataStorageServer.GetElementAtIndex(index);

        var cell = cellInstance.GetComponent<ZGDfiMenuPanelServerSelectCell>();
        // The cell reports its clicks to this panel, which relays them in HandleServerSelect.
        cell.serverSelectDelegate = this;
        cell.SetDataServer(dataServer);

        return cell;
    }

    // Cells count
    public int numberOfCellsInTableView {
        get { return _dataStorageServer.count; }
    }
    #endregion

    #region implicit ZGDfiITableViewDelegate implementation
    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected) {
        // Every cell may be selected here; the table still checks the cell's own isSelectable
        // before asking.
        shouldBeSelected = true;
    }
    public void OnDidTableChangeSelection(ZGDfiTableView tableView) {
        if (tableView.selectedCellIndeces.Count >= 1) {
            // Only the first selected index is used; the table's selection paths keep at most one
            // cell selected.
            var cellIndex = tableView.selectedCellIndeces[0];
            // The cell index equals the storage index, since the table numbers cells in the order
            // it asked the data source for them.
            var dataServer = _dataStorageServer.GetElementAtIndex(cellIndex);

            _serverSelectDelegate.HandleServerSelect(dataServer.serverRegion);
        }
    }
    #endregion
    #region ZGDfiIMenuPanelServerSelectDelegate
    public void HandleServerSelect(ZPhotonServerRegion serverRegion) {
        _serverSelectDelegate.HandleServerSelect(serverRegion);
    }
    #endregion
}
