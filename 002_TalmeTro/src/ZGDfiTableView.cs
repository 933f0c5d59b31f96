/*
 * Lays out a list of cells under a ZGDfiTableLayout child named "table" and tracks which cell is
 * selected. Start runs in a fixed order: the table lookup first, since the mode and cell steps use
 * it, then the scroll mode, then the data source and delegate from goDataSource and goDelegate,
 * then cell creation. Cells report clicks through HandleClickOnCell; selection goes through
 * TrySelectCell or SelectCellAtIndex into DoChangeSelection, which keeps at most one selected cell
 * and notifies the delegate. Reload and ReplaceCell rebuild cells while the table keeps running,
 * clearing the selection first.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;
using System;

/* Предназначен для отображения списков ячеек
 * Редактирование и создание ячеек доступно.
 * Оформлен так же как и в Objective C.
 *
 * Направление скрола вертикальное или горизонтальное, настраивается.
 * Делегаты: datasource, delegate.
 *
 * Ячейкам передается id через поле index
 */
internal class ZGDfiTableView : MonoBehaviour, ZGDfiITableViewCellDelegate {
    [Serializable]
    public enum TableViewMode {
        Horizontal,
        Vertical
    }

    #region Editor values

    /// <summary>
    /// Decides whether the draggable panel scrolls at all: true gives a scale of 1 on the scroll
    /// axis, false gives 0.
    /// </summary>
    public bool isDraggable;                                                    // Размещение в panel.
    public TableViewMode tableViewMode;

    public GameObject goDataSource;                                             // Источник данных
    public GameObject goDelegate;                                               // Делегат

    /// <summary>
    /// With this set, clicking the selected cell clears the selection instead of keeping it.
    /// </summary>
    public bool isDeselectOnClick;                                              // Допускается сброс выбранного элемента по нажатию.
    /// <summary>
    /// With this set, selecting the already selected cell runs the selection again and notifies the
    /// delegate again.
    /// </summary>
    public bool isReselectOnClick;                                              // Переотбор уже отобранного элемента
    #endregion
    
    #region private
    private ZGDfiITableViewDataSource _tableViewDataSource;
    private ZGDfiITableViewDelegate _tableViewDelegate;

    /// <summary>
    /// A cell's position in this list equals its index field.
    /// </summary>
    private List<ZGDfiTableViewCell> _cells;                                     // Ячейки
    private List<int> _selectedCellIndeces;                                      // Индексы обработанных ячеек
    private ZGDfiTableLayout _table;
	#endregion

    /// <summary>
    /// When true, new cells are stacked at one point and then laid out by the table's Reposition;
    /// when false they keep the position they came with.
    /// </summary>
    public bool isForceReposition = true;


    /// <summary>
    /// Holds zero or one cell, since DoChangeSelection clears it before adding.
    /// </summary>
    private readonly List<ZGDfiTableViewCell> _selectedCells = new List<ZGDfiTableViewCell>();                                 // Selected cells

    #region MonoEvents
    // Globally define cells and data source
    private void Start() {
        InitUiTable();
        InitTableViewMode();
        InitTableDataSource();
        InitTableDelegate();
        InitTableViewCells();
    }
    #endregion

    #region init
    private void InitTableViewMode() {
        var draggablePanel = GetComponent<UIDraggablePanel>();

        switch (tableViewMode) {
            case TableViewMode.Horizontal:
                // Horizontal mode allows panel movement on x only and sets the table to 0 columns.
                draggablePanel.scale = new Vector3(GetDraggablePanelScaleValue(), 0, 0);
                
                _table.columns = 0;
                break;
            case TableViewMode.Vertical:
                // Vertical mode allows panel movement on y only and sets one column.
                draggablePanel.scale = new Vector3(0, GetDraggablePanelScaleValue(), 0);
                
                _table.columns = 1;
                break;
        }
    }
    
    private void InitTableDataSource() {
        _tableViewDataSource = goDataSource.TryGetScriptOfType<ZGDfiITableViewDataSource>();
    }

    private void InitTableDelegate() {
        _tableViewDelegate = goDelegate.TryGetScriptOfType<ZGDfiITableViewDelegate>();
    }

    private void InitTableViewCells() {
		// Taken before any cell is added; every cell starts at this point when isForceReposition
		// is set.
		var startCellPosition = _table.transform.localPosition;
				
        // Define cell at indeces count 
        var cellsCount = _tableViewDataSource.numberOfCellsInTableView;

        _cells = new List<ZGDfiTableViewCell>();

        for (var i = 0; i < cellsCount; i++) {
            // The data source builds each cell; the table then overwrites its index and delegate,
            // so the source need not set them.
            var cell = _tableViewDataSource.GetTableViewCell(this, i);
            cell.index = i;
            cell.cellDelegate = this;

            _cells.Add(cell);

            var cellGameObject = cell.gameObject;

            // Only cells the data source did not already place under the table are reparented.
            if (!_table.transform.Equals(cellGameObject.transform.parent)) {
                cellGameObject.transform.parent = _table.transform;
            }

            if (isForceReposition) {
				cellGameObject.transform.localPosition = new Vector3(
					 startCellPosition.x, startCellPosition.y, startCellPosition.z);
			}

            // Setting a parent keeps world scale, which can change localScale, so it is reset to
            // one.
            cellGameObject.transform.localScale = Vector3.one;
        }
		
        if (isForceReposition) {
		    // One layout pass after all cells exist.
		    _table.Reposition();
        }

        // New cells start unselected, so any leftover selection references are dropped.
        selectedCells.Clear();
    }
        
    private void InitUiTable() {
        _table = gameObject.transform.Find("table").GetComponent<ZGDfiTableLayout>();
    }
    #endregion

    #region Outer access: properties
    /*
     * Selected cell
     */
    protected ZGDfiTableViewCell selectedCell {
        get {
            // The first entry, or null when nothing is selected.
            ZGDfiTableViewCell cellResult = null;

            if (_selectedCells.Count > 0) {
                cellResult = _selectedCells[0];
            }

            return cellResult;
        }
    }

    public List<ZGDfiTableViewCell> selectedCells {
        get { return _selectedCells; }
    }
    #endregion
    
    #region Outer access: methods
    /*
	 * Замена ячейки на указанную позицию
	 * Используется для перестроения ячеек без остановки таблицы
	 */
    public void ReplaceCell(int index, ZGDfiTableViewCell newCell) {
		// index must be a valid position in the current cell list.
		var oldCell = _cells[index];

        // The selection is cleared first, which also notifies the delegate.
        if (selectedCells.Count > 0) {
            DeselectAll();
        }

        var oldPosition = oldCell.gameObject.transform.localPosition;
        var oldScale = oldCell.gameObject.transform.localScale;

        newCell.index = index;
        newCell.cellDelegate = this;
        _cells[index] = newCell;

        var newGameObject = newCell.gameObject;

        if (!_table.transform.Equals(newGameObject.transform.parent)) {
			newGameObject.transform.parent = _table.transform;
		}
        
		// The new cell takes over the old one's place and scale, so the layout holds without a
		// Reposition.
		newGameObject.transform.localPosition = oldPosition;
		newGameObject.transform.localScale = oldScale;

        // Detached before Destroy, which removes the object only at frame end, so the table's
        // children hold only live cells from here on.
        oldCell.transform.parent = null;
		Destroy(oldCell.gameObject);
    }

    public List<int> selectedCellIndeces {
        get {
            // A fresh list on each call; changing it does not change the selection.
            var indecesResult = new List<int>();

            foreach (var cell in _selectedCells) {
                indecesResult.Add(cell.index);
            }

            return indecesResult;
        }
    }

    public ZGDfiTableViewCell GetCellAtIndex(int index) {
        var cellResult = _cells[index];

        return cellResult;
    }

    /// <summary>
    /// Rebuilds all cells from the data source, for example after its count changes.
    /// </summary>
    public void Reload() {
        if (selectedCells.Count > 0) {
            DeselectAll();
        }

        // Old cells are removed before new ones are requested.
        DeleteCells();
        InitTableViewCells();
    }

    public void SelectCellAtIndexDefault() {
        var selectedIndexTemp = selectedCell != null
                           ? selectedCell.index
                           : -1;
        // Keeps the current selection or falls back to the last cell: with 4 cells and none
        // selected, index 3 is chosen.
        var selectedIndex = selectedIndexTemp != -1 
                            ? 
                            selectedIndexTemp
                            :
                            _cells.Count - 1;

        SelectCellAtIndex(selectedIndex);
    }

    // Выбор ячейки явно
    public void SelectCellAtIndex(int index) {
        // Runs when nothing is selected, another index is asked for, or reselecting is allowed.
        if (selectedCell == null || selectedCell.index != index || isReselectOnClick) {
            var cell = _cells[index];

            var targetCanBeSelected = false;
            // The delegate is asked, but this path goes on to DoChangeSelection whatever the
            // answer.
            _tableViewDelegate.OnTrySelectCell(this, cell.index, out targetCanBeSelected);

            DoChangeSelection(cell);
        }
    }

    // Выбор любой новой ячейки
    private void DoChangeSelection(ZGDfiTableViewCell cell) {
        if (selectedCell != null) {
            selectedCell.Deselect();
        }

        selectedCells.Clear();
        selectedCells.Add(cell);
        // selectedCell reads the list just filled, so this selects the new cell.
        selectedCell.Select();

        // The delegate hears about every change, including deselect-all.
        _tableViewDelegate.OnDidTableChangeSelection(this);
    }

    // Отменить выбор всех
    public void DeselectAll() {
        // Needs a selected cell; each caller in this file checks for one first.
        selectedCell.Deselect();

        selectedCells.Clear();

        _tableViewDelegate.OnDidTableChangeSelection(this);
    }
    #endregion

    #region private
    private int GetDraggablePanelScaleValue() {
        // Used as the scroll-axis factor in InitTableViewMode.
        return isDraggable
               ? 1
               : 0;
    }

    private void DeleteCells() {
        var cells = _table.children;
        // Detached before Destroy takes effect at frame end, so cells built right after in Reload
        // do not share the table with dying ones.
        _table.transform.DetachChildren();
        foreach (var cell in cells) {
            Destroy(cell.gameObject);
        }
    }
    #endregion

    #region ZGDfiITableCellDelegate implementation
    public void HandleClickOnCell(ZGDfiTableViewCell cell) {
        if (isDeselectOnClick) {
            if (cell.isSelectable) {
                // Toggle: clicking the selected cell clears it, and any other cell goes through
                // the normal check.
                if (selectedCell != null && selectedCell.index == cell.index) {
                    DeselectAll();
                }
                else {
                    TrySelectCell(cell);
                }
            }
        }
        else if (cell.isSelectable) {
            TrySelectCell(cell);
        }
    }

    private void TrySelectCell(ZGDfiTableViewCell cell) {
		const bool isReselectOnClickTrue = true;
        if (cell.isSelectable) {
            // Example: with index 1 selected, clicking 1 gives false unless isReselectOnClick is
            // set; clicking 2 gives true.
            var needChangeSelection = (selectedCell == null) ||
		                              (selectedCell != null && selectedCell.index != cell.index) ||
		                              (isReselectOnClick == isReselectOnClickTrue);

            if (needChangeSelection) {
                var targetCanBeSelected = false;
                _tableViewDelegate.OnTrySelectCell(this, cell.index, out targetCanBeSelected);

                // The delegate can refuse a click, and then nothing changes.
                if (targetCanBeSelected) {
                    DoChangeSelection(cell);
                }
            }
        }
    }
    #endregion
}
