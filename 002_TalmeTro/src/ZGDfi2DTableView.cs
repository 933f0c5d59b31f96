/*
 * Builds a grid of cells from a data source and keeps at most one selected cell, asking a delegate
 * before a click changes it. Start must run the steps in this order: the child layout named table,
 * the drag panel, the data source and delegate objects, and then the cells, which need the layout
 * and data source. Each cell sends its clicks back to HandleClickOnCell, which goes through
 * TrySelectCell and DoChangeSelection and ends at the delegate. Reload destroys every cell and
 * asks the data source for new ones.
 */
using System;
using JalriNor.Unity3d;

using UnityEngine;
using System.Collections.Generic;
using System.Linq;

internal class ZGDfi2DTableView : MonoBehaviour, ZGDfiI2DTableViewCellDelegate {
	// interface
	public bool isDraggable;
	public bool isForceReposition = true;

	public GameObject goDataSource;
	public GameObject goDelegate;

	public bool isDeselectOnClick = false;
	
	public void Start() {
		InitUiTable();
		InitDraggablePanel();
		InitTableDataSource();
		InitTableDelegate();
		InitTableViewCells();
	}
	
	private void InitDraggablePanel() {
		// set position ScrollView
		UIDraggablePanel uiDraggablePanel = GetComponent<UIDraggablePanel>();
		// A non-draggable table gets a zero scale on both axes. A draggable one gets a scale of 1
		// on x and y.
		uiDraggablePanel.scale = new Vector3(GetDraggablePanelScaleValue(), GetDraggablePanelScaleValue(), 0.0f);
	}
	
	private void InitTableDataSource() {
		_tableViewDataSource = JalriNor.Unity3d.UGameObjectExt.TryGetScriptOfType<ZGDfiI2DTableViewDataSource>(goDataSource);
	}
	
	private void InitTableDelegate() {
		_tableViewDelegate = JalriNor.Unity3d.UGameObjectExt.TryGetScriptOfType<ZGDfiI2DTableViewDelegate>(goDelegate);
	}
	
	/// <summary>
	/// Rebuilds _columns as one list of cells per column, indexed the same way as IndexPath. Each
	/// cell gets its path and this view as its delegate, and the selection is cleared.
	/// </summary>
	private void InitTableViewCells() {
		Vector3 localPosition = _table.transform.localPosition;
		_columns = new List<List<ZGDfi2DTableViewCell>>();

		int numberOfColumns = _tableViewDataSource.numberOfColumnsInTableView;
		for(int columnIndex = 0; columnIndex < numberOfColumns; columnIndex++) {
			
			int numberOfCells = _tableViewDataSource.GetNumberOfCellsInColumn(columnIndex);
			List<ZGDfi2DTableViewCell> cells = new List<ZGDfi2DTableViewCell>();
			for(int rowIndex = 0; rowIndex < numberOfCells; rowIndex++) {
				
				IndexPath indexPath = new IndexPath(columnIndex, rowIndex);
				ZGDfi2DTableViewCell cell = _tableViewDataSource.GetTableViewCellForRowAtIndexPath(this, indexPath);
				cell.indexPath = indexPath;
				cell.cellDelegate = this;
				cells.Add(cell);
			}
			_columns.Add(cells);
		}

		List<ZGDfi2DTableViewCell> cellList = new List<ZGDfi2DTableViewCell>();
		foreach (List<ZGDfi2DTableViewCell> cells in _columns)
		{
			cellList.AddRange(cells);
		}
		// OrderBy is stable, so the second sort leaves the cells in row order, with columns in
		// order inside each row. For example, cells given as (column,row) (0,0),(0,1),(1,0),(1,1)
		// come out as (0,0),(1,0),(0,1),(1,1).
		var stage2 = cellList.OrderBy(item => item.indexPath.column);
		var stage3 = stage2.OrderBy(item => item.indexPath.row);
		foreach (ZGDfi2DTableViewCell cell in stage3)
		{
			var go = cell.gameObject;
			if (!_table.transform.Equals(go.transform.parent))
			{
				go.transform.parent = _table.transform;
			}
			// Each forced cell starts at the table's own localPosition value, and Reposition below
			// then lays the cells out.
			if (isForceReposition) {
				go.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z);
			}
			go.transform.localScale = Vector3.one;
		}
		
		if(isForceReposition) {
			_table.Reposition();
		}
		
		selectedCells.Clear();
	}
	
	private void InitUiTable() {
		// A child named table that carries the layout must exist. The column count and fill
		// direction come from the inspector fields at the end of the class.
		_table = gameObject.transform.Find("table").GetComponent<ZGDfiTableLayout>();
		_table.columns = columnCount;
		if(isAddCellDirectionDown) {
			_table.direction = UITable.Direction.Down;
		}
		else {
			_table.direction = UITable.Direction.Up;
		}
	}
	
	protected ZGDfi2DTableViewCell selectedCell {
		get {
			ZGDfi2DTableViewCell cell = null;
			// The list never holds more than one cell, because DoChangeSelection clears it before
			// adding.
			if(_selectedCells.Count > 0) {
				cell = _selectedCells[0];
			}
			return cell;
		}
	}
	
	public List<ZGDfi2DTableViewCell> selectedCells {
		get {
			return _selectedCells;
		}
	}
	
	public ZGDfi2DTableViewCell GetCellAtIndexPath(IndexPath indexPath) {
		ZGDfi2DTableViewCell cell = _columns[indexPath.column][indexPath.row];
		return cell;
	}
	
	public void Reload() {
		// Cells are deselected before they are destroyed, so the delegate is told the selection is
		// now empty.
		if(selectedCells.Count > 0) {
			DeselectAll();
		}
		DeleteCells();
		InitTableViewCells();
	}

	public void SelectCellAtIndex(IndexPath indexPath)
	{
		var cellsInColumn = _columns[indexPath.column];
		if (selectedCell == null || !selectedCell.indexPath.Equals(indexPath))
		{
			var cellToSelect = cellsInColumn.Find(item => item.indexPath.Equals(indexPath));
			bool shouldBegin = false;
			_tableViewDelegate.OnTrySelectCell(this, cellToSelect.indexPath, out shouldBegin);
			DoChangeSelection(cellToSelect);
		}
	}
	
	// Private
	
	private void DoChangeSelection(ZGDfi2DTableViewCell cell) {
		if(selectedCell != null) {
			selectedCell.Deselect();
		}
		
		// Select runs on the new cell before the delegate is told of the change.
		selectedCells.Clear();
		selectedCells.Add(cell);
		selectedCell.Select();
		
		_tableViewDelegate.OnDidTableChangeSelection(this);
	}
	
	public void DeselectAll() {
		selectedCell.Deselect();
		selectedCells.Clear();
		
		_tableViewDelegate.OnDidTableChangeSelection(this);
	}
	
	private int GetDraggablePanelScaleValue() {
		return isDraggable ? 1 : 0;
	}
	
	private void DeleteCells() {
		// The children are detached before they are destroyed. Destroy only takes effect at the
		// end of the frame, so detaching first makes the cells built next the table's only
		// children.
		List<Transform> childTransforms = _table.children; // because of getter
		_table.transform.DetachChildren();
		foreach(Transform child in childTransforms) {
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}
	
	private void TrySelectCell(ZGDfi2DTableViewCell cell) {
		if(cell.isSelectable) {
			// A click on the cell that is already selected changes nothing. For any other cell,
			// the delegate's shouldBegin decides.
			var isDifferent = selectedCell == null ||
				(selectedCell != null && !selectedCell.indexPath.Equals(cell.indexPath));
			if (isDifferent)
			{
				bool shouldBegin = false;
				_tableViewDelegate.OnTrySelectCell(this, cell.indexPath, out shouldBegin);
				if (shouldBegin)
				{
					DoChangeSelection(cell);
				}
			}
		}
	}
	
	
	// Interface
	public void HandleClickOnCell(ZGDfi2DTableViewCell cell) {
		// With isDeselectOnClick set, a click on the selected cell clears the selection. A locked
		// cell ignores clicks in both branches.
		if(isDeselectOnClick) {
			if(cell.isSelectable) {
				if(selectedCell != null && selectedCell.indexPath.Equals(cell.indexPath)) {
					DeselectAll();
				}
				else {
					TrySelectCell(cell);
				}
			}
		}
		else {
			if(cell.isSelectable) {
				TrySelectCell(cell);
			}
		}
	}

	public int columnCount = 1;
	public bool isAddCellDirectionDown;

	private List<ZGDfi2DTableViewCell> _selectedCells = new List<ZGDfi2DTableViewCell>();
	
	private ZGDfiI2DTableViewDataSource _tableViewDataSource;
	private ZGDfiI2DTableViewDelegate _tableViewDelegate;
	private List<List<ZGDfi2DTableViewCell>> _columns;
	private ZGDfiTableLayout _table;
}
