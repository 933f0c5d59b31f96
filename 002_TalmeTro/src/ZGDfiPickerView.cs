/*
 * Runs a scrolling picker built from an NGUI draggable panel, a table layout and a center-on-child
 * component. It asks a data source for cells, lays them out loopsCount times along one axis, and
 * treats the cell nearest the clip center as the selection. Drags, cell clicks that need
 * scrolling, prev/next buttons and reloads set a busy flag, whose transitions report scroll begin
 * and end to the delegate. While busy and looped, Update moves an end cell to the opposite end so
 * the center keeps neighbours on both sides. Every selection change goes through
 * DoChangeSelection, which notifies the delegate.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using JalriNor.Unity3d;
using UnityEngine;

class ZGDfiPickerView : MonoBehaviour , ZGDfiIPickerViewCellDelegate , ZGDfiIButtonDelegate<ZGDfiPickerViewBtn.TypeBtn> {

	public PickerViewMode viewMode = PickerViewMode.Horizontal;

	public float scrollStrength = 10.0f;
	/// <summary>
	/// How many times the data source's full cell set is laid out; with 2 passes and 5 cells the
	/// table holds 10 cells, indexes 0 to 4 twice.
	/// </summary>
	public int loopsCount = 2;
	public bool isLooped;
	public float padding = 0;
	public bool isForceReposition = true;
	/// <summary>
	/// When true, a reload springs back to the panel position captured before the reset, then
	/// selects the requested cell.
	/// </summary>
	public bool isUseFilledPanelPosOnReload;

	public GameObject goDataSource = null;
	public GameObject goDelegate = null;


	// MARK: - Private: Properties

	private ZGDfiIPickerViewDataSource _viewDataSource = null;
	private ZGDfiIPickerViewDelegate   _viewDelegate = null;

	private List<ZGDfiPickerViewCell> _cells = null;
	private ZGDfiTableLayout _uiTable = null;
	private UIDraggablePanel _uiDraggablePanel = null;
	private UIPanel _uiPanel = null;
	private UICenterOnChild _uiCenterOnChild = null;

	/// <summary>
	/// Unit axis, (1,0,0) or (0,1,0), used to turn scalar offsets into vectors; stays zero until
	/// InitPickerViewParameters runs.
	/// </summary>
	private Vector3 _vectorDirPickerView = Vector3.zero;
	/// <summary>
	/// True while the panel is moving; enables Update's repositioning and blocks SelectCellAtIndex
	/// and button navigation.
	/// </summary>
	private bool _isBusy = false;
	private Vector3 _filledPanelLocalPos;
	/// <summary>
	/// Gap between adjacent laid-out cells along the axis, measured from real positions.
	/// </summary>
	private float _cellsRealSpacingInTableLayout = 0;
	
	public ZGDfiPickerViewCell selectedCell {
		get;
		private set;
	}


	// MARK: - Unity Methods

	public void Start() {
		// The order matters: the parameters write into _uiTable, and InitPickerView needs the data
		// source for cells and the delegate for busy notifications.
		InitUiTable();
		InitUiDraggablePanel();
		InitUiCenterOnChild();
		InitUiPanel();
		InitPickerViewParameters();
		InitPickerViewDataSource();
		InitPickerViewDelegate();
		InitPickerView();
	}

	public void Update() {
		if (_isBusy) {
			// Repositioning runs only while scrolling, once per frame.
			TryUpdatePosChildren();
		}
	}
	
	
	// MARK: - Private: Init
	
	private void InitPickerViewParameters () {
		UIDraggablePanel uiDraggablePanel = GetComponent<UIDraggablePanel>();
		switch (viewMode) {
			case PickerViewMode.Horizontal:
			{
				// Horizontal mode restricts dragging to x, sets zero columns and applies padding
				// on x; vertical mode restricts dragging to y with one column.
				uiDraggablePanel.scale = new Vector3(1.0f, 0, 0);
				_uiTable.columns = 0;
				
				_vectorDirPickerView = new Vector3(1, 0, 0);
				_uiTable.padding.x = padding;
				
				break;
			}
				
			case PickerViewMode.Vertical:
			{
				uiDraggablePanel.scale = new Vector3(0, 1.0f, 0);
				_uiTable.columns = 1;
				
				_vectorDirPickerView = new Vector3(0, 1, 0);
				_uiTable.padding.y = padding;
				
				break;
			}
				
			default:
				break;
		}
	}
	
	private void InitPickerViewDataSource () {
		_viewDataSource = goDataSource.TryGetScriptOfType<ZGDfiIPickerViewDataSource>();
	}
	
	private void InitPickerViewDelegate () {
		_viewDelegate = goDelegate.TryGetScriptOfType<ZGDfiIPickerViewDelegate>();
	}
	
	/// <summary>
	/// Builds loopsCount copies of the data source's cells, lets the table lay them out, then
	/// measures the spacing; at least two cells in total are needed for that measurement.
	/// </summary>
	private void InitPickerViewCells () {
		Vector3 localPosition = _uiTable.transform.localPosition;
		_cells = new List<ZGDfiPickerViewCell>();
		int numberOfCells = _viewDataSource.numberOfCellsInPickerView;

		for (int i = 0; i < loopsCount; i++) {
			AddCellsToPickerView(localPosition , numberOfCells);
		}

		_uiTable.Reposition();
		InitCellsRealSpacingInTableLayout();
	}
	
	private void InitCellsRealSpacingInTableLayout () {
		// The box collider size is taken as the cell's extent; e.g. cells 100 wide whose centers
		// lie 110 apart give a spacing of 10.
		BoxCollider collider = _cells[0].collider as BoxCollider;
		float cellDim = GetValueAxis(collider.size);
		_cellsRealSpacingInTableLayout = Math.Abs(GetValueAxis(_cells[0].transform.localPosition - _cells[1].transform.localPosition)) - cellDim;
	}
	
	private void AddCellsToPickerView (Vector3 localPosition, int numberOfCells) {
		for (int i = 0; i < numberOfCells; i++) {
			ZGDfiPickerViewCell cell = GetPickerViewCell(localPosition, i);

			_cells.Add(cell);
		}
	}

	private ZGDfiPickerViewCell GetPickerViewCell (Vector3 localPosition , int index) {
		ZGDfiPickerViewCell cell = _viewDataSource.GetPickerViewCell(this, index);
		// The index is the position within one data-source pass, so copies in later passes share
		// it; cellDelegate routes clicks and drags back here.
		cell.index = index;
		cell.cellDelegate = this;

		GameObject go = cell.gameObject;
		go.transform.parent = _uiTable.transform;

		if (isForceReposition) {
			// Forced placement starts every cell at the table's local position before Reposition.
			go.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z);
		} else {
			Vector3 pos = go.transform.localPosition;
			// Otherwise only the component along the scroll axis is kept; e.g. (5, 7, 3) in
			// horizontal mode becomes (5, 0, 0).
			go.transform.localPosition = Vector3.Scale(pos, _vectorDirPickerView);
		}
		
		go.transform.localScale = Vector3.one;

		return cell;
	}
	
	private void InitUiTable () {
		_uiTable = gameObject.transform.Find("table").GetComponent<ZGDfiTableLayout>();
	}
	
	private void InitUiDraggablePanel () {
		_uiDraggablePanel = gameObject.GetComponent<UIDraggablePanel>();
	}
	
	private void InitUiCenterOnChild () {
		_uiCenterOnChild = _uiTable.gameObject.GetComponent<UICenterOnChild>();
		// When centering finishes, the nearest cell becomes the selection and busy clears.
		_uiCenterOnChild.onFinished = OnChildRecenterFinished;
	}
	
	private void InitUiPanel () {
		_uiPanel = GetComponent<UIPanel>();
	}
	
	private void InitPickerView () {
		InitPickerViewCells();
		SetInitialPickerViewState();
	}
	
	
	// MARK: - Public: Methods
	
	public ZGDfiPickerViewCell GetCellAtIndex (int index) {
		ZGDfiPickerViewCell cell = _cells[index];
		return cell;
	}
	
	public void ReloadAndSelectCellAtIndex (int indexCellToSelect) {
		// Deselect calls into selectedCell, so a selection must exist before a reload.
		Deselect();
		DeleteCells();
		InitPickerViewCells();
		// Captured before ResetPosition, so it holds where the filled panel was.
		_filledPanelLocalPos = gameObject.transform.localPosition;
		_uiDraggablePanel.ResetPosition();
		ChangeBusyState(false);
		
		if (isUseFilledPanelPosOnReload == false) {
			SelectCellAtIndex(indexCellToSelect);
		} else { // return to the previous (filled) panel position
			ChangeBusyState(true);
			// The spring's finish clears busy, which releases CoReloadSelection.
			SpringPanel.Begin(gameObject, _filledPanelLocalPos, 100).onFinished = OnFilledPanelPosReloadFinished;
			StartCoroutine("CoReloadSelection", indexCellToSelect);
		}
	}

	private void OnFilledPanelPosReloadFinished () {
		ChangeBusyState(false);
	}

	private IEnumerator CoReloadSelection (int indexCellToSelect) {
		// Waits frame by frame because SelectCellAtIndex returns early while busy.
		while (_isBusy) {
			yield return null;
		}
		
		SelectCellAtIndex(indexCellToSelect);
	}


	// MARK: - Private: Methods

	private void Deselect () {
		selectedCell.Deselect();
		selectedCell = null;
	}

	// MARK: - Actions

	private void OnChildRecenterFinished () {
		Transform centeredObject = GetObjectCentered();
		ZGDfiPickerViewCell centeredCell = centeredObject.GetComponent<ZGDfiPickerViewCell>();
		DoChangeSelection(centeredCell);
		
		ChangeBusyState(false);
	}
	
	/// <summary>
	/// A click already changed the selection before springing, so only busy clears here.
	/// </summary>
	private void OnCellClickSpringFinished () {
		ChangeBusyState(false);
	}
	
	private void OnNavigationBtnClickSpringFinished () {
		Transform centeredObject = GetObjectCentered();
		ZGDfiPickerViewCell centeredCell = centeredObject.GetComponent<ZGDfiPickerViewCell>();
		DoChangeSelection(centeredCell);
		
		ChangeBusyState(false);
	}

	private void TryUpdatePosChildren () {
		// Example with 10 ordered children: a centered child at position 7 has 7 before and 2
		// after, so the first child moves beyond the last. With an even count and the center at 4
		// (4 before, 5 after) nothing moves, since 4+1 is not below 5. One cell moves per frame
		// until balanced.
		if (isLooped) {
			Transform centeredObject = GetObjectCentered();
			List < Transform > childrenOrdered = GetChildrenOrdered();

			int centeredObjectIndex = childrenOrdered.FindIndex(item => item.transform.localPosition == centeredObject.localPosition);

			float cellValueDim = GetValueScrollForObject(centeredObject);

			int numberOfElemBeforeCenteredGameObject = centeredObjectIndex;
			int numberOfElemAfterCenteredGameObject = childrenOrdered.Count - centeredObjectIndex - 1;
		
			if (numberOfElemBeforeCenteredGameObject > numberOfElemAfterCenteredGameObject) {
				Vector3 lastPos = childrenOrdered[childrenOrdered.Count - 1].localPosition;
				// One cell size plus spacing beyond the current last cell.
				Vector3 addVector = (cellValueDim + _cellsRealSpacingInTableLayout) * _vectorDirPickerView;
				childrenOrdered[0].transform.localPosition = lastPos + addVector;

			} else if(numberOfElemBeforeCenteredGameObject < numberOfElemAfterCenteredGameObject && IsNumberOfElementsOdd(childrenOrdered) || numberOfElemBeforeCenteredGameObject + 1 < numberOfElemAfterCenteredGameObject && !IsNumberOfElementsOdd(childrenOrdered)) {
				Vector3 firstPos = childrenOrdered[0].localPosition;
				Vector3 subtractVector = (cellValueDim + _cellsRealSpacingInTableLayout) * _vectorDirPickerView;
				childrenOrdered[childrenOrdered.Count - 1].transform.localPosition = firstPos - subtractVector;
			}
		}
	}

	// MARK: - Private: Calculation methods

	private List<Transform> GetChildrenOrdered () {
		// OrderBy is stable, so the second sort orders by y with x breaking ties; for one row or
		// one column this is the order along the axis.
		List<Transform> orderedChildrenX = _uiTable.children.OrderBy(( item ) => {
			return item.transform.localPosition.x;
		}).ToList();
		List<Transform> orderedChildrenX_Y = orderedChildrenX.OrderBy(( item ) => {
			return item.transform.localPosition.y;
		}).ToList();
		
		return orderedChildrenX_Y;
	}
	
	private Transform GetObjectCentered () {
		// The clip range's x and y give the visible area's center; the child with the smallest
		// distance to it wins.
		Vector3 vectorCenter = new Vector3(_uiPanel.clipRange.x, _uiPanel.clipRange.y, 0);
		
		Transform centeredObject = 
			_uiTable.children.OrderBy(( item ) => {
				return (item.transform.localPosition - vectorCenter).magnitude;
			}).ToList().First();
		
		return centeredObject;
	}
	
	private float GetValueScrollForObject (Transform targetGameObject) {
		BoxCollider boxCollider = targetGameObject.transform.GetComponent<BoxCollider>();
		float cellValueDim = GetValueAxis(boxCollider.size);
		return cellValueDim;
	}

	/// <summary>
	/// Picks the scroll-axis component, so every size and offset above is measured along one axis
	/// only.
	/// </summary>
	private float GetValueAxis (Vector3 vector) {
		float value = 0;

		switch (viewMode) {
		case PickerViewMode.Horizontal:
			value = vector.x;
			break;
			
		case PickerViewMode.Vertical:
			value = vector.y;
			break;
			
		default:
			break;
		}
		
		return value;
	}

	private void ForceRecenter () {
		_uiCenterOnChild.Recenter();
	}
	
	private void DoChangeSelection (ZGDfiPickerViewCell cell) {
		// A reference comparison: reselecting the same cell sends no notification. Deselecting the
		// old cell first keeps at most one cell selected.
		if (selectedCell != cell) {
			if (selectedCell != null) {
				selectedCell.Deselect();
			}

			selectedCell = cell;
			selectedCell.Select();
			selectedCell = cell;
			
			_viewDelegate.OnDidPickerChangeSelection(this);
		}
	}

	private void ChangeBusyState (bool isBusy) {
		// Notifies only on real transitions: drags call this on every event, but OnScrollBegin
		// fires once.
		if (_isBusy != isBusy) {
			_isBusy = isBusy;

			if (_isBusy) {
				_viewDelegate.OnScrollBegin();
			} else {
				_viewDelegate.OnScrollEnd();
			}
		}
	}
	
	private void SetInitialPickerViewState () {
		// Recentering while busy lets OnChildRecenterFinished pick the initial selection and clear
		// busy.
		ChangeBusyState(true);
		ForceRecenter();
	}
	
	private bool IsInClippingArea (Transform transformCell) {
		float clippingSideAxis = GetValueAxis(new Vector3(_uiPanel.clipRange.x, _uiPanel.clipRange.y , 0)) ;
		// Half the clip size along the axis; e.g. center 0 and width 400 accept cells within ±200.
		float clippingLength = GetValueAxis(new Vector3(_uiPanel.clipRange.z, _uiPanel.clipRange.w , 0)) / 2;
		float cellPosAxis = GetValueAxis(transformCell.localPosition);
		return Math.Abs(cellPosAxis - clippingSideAxis) <= clippingLength;
	}

	private void DeleteCells () {
		var uiTableChildren = _uiTable.children;
		
		// Detaching first removes the children at once, since Destroy is deferred to the end of
		// the frame and rebuilt cells would otherwise share the table.
		_uiTable.transform.DetachChildren();
		foreach (var child in uiTableChildren) {
			Destroy(child.gameObject);
		}
	}

	private static bool IsNumberOfElementsOdd (List<Transform> elements) {
		return elements.Count % 2 == 1;
	}

	// MARK: - ZGDfiIPickerViewCellDelegate methods (Actions)

	public void HandleClickOnCell (ZGDfiPickerViewCell cell) {
		// Locked cells ignore clicks. Indexes are compared, so clicking another copy of the
		// selected index does nothing.
		if (cell.isLocked) {
			return;
		}
		
		bool isNotCurrentCell = selectedCell == null || cell.index != selectedCell.index;
		
		if (isNotCurrentCell) {
			bool needsAnimate = 
				((selectedCell == null) ||
				 (selectedCell != null) && (selectedCell.index != cell.index));

			if (needsAnimate) {
				DoChangeSelection(cell);
				DoChangeSelectionAnimation(cell);
			}
		}
	}

	private void SelectCellAtIndex (int index) {
		// The index is a position in _cells; calls made while busy are dropped.
		if (_isBusy) {
			return;
		}

		bool needsAnimate = 
			(selectedCell == null) ||
			(selectedCell.index != index);

		if (needsAnimate) {
			ZGDfiPickerViewCell cell = _cells[index];
			DoChangeSelection(cell);
			DoChangeSelectionAnimation(cell);
		}
	}

	private void DoChangeSelectionAnimation(ZGDfiPickerViewCell cell) {
		Transform centeredObject = GetObjectCentered();
		Vector3 pos = cell.gameObject.transform.localPosition;
		Vector3 currPos = gameObject.transform.localPosition;
		
		// Example: centered cell at x=0, target at x=220 gives -220, so the panel shifts left by
		// 220 to bring the target to center.
		float valueToScroll = GetValueAxis(centeredObject.transform.localPosition - pos);
		if (valueToScroll != 0) {
			ChangeBusyState(true);
			
			currPos += valueToScroll * _vectorDirPickerView;
			SpringPanel.Begin(gameObject, currPos, scrollStrength).onFinished = OnCellClickSpringFinished;
		}
	}

	// MARK: - ZGDfiIPickerViewCellDelegate methods (Actions)

	public void HandleDragCell (ZGDfiPickerViewCell cell) {
		// Fires on every drag event; ChangeBusyState reports the start only once.
		ChangeBusyState(true);
	}
	
	// MARK: - ZGDfiIButtonDelegate

	public void OnClick (ZGDfiPickerViewBtn.TypeBtn buttonType, object buttonTag) {
		if (_isBusy) {
			return;
		}
		
		Vector3 vector = gameObject.transform.localPosition;
		Transform centeredObject = GetObjectCentered();

		float valueDim = GetValueScrollForObject(centeredObject);

		switch (buttonType) {
		case ZGDfiPickerViewBtn.TypeBtn.Prev:
			// E.g. a cell 100 wide with padding 10 moves the panel by 110.
			vector -= (valueDim + padding) * _vectorDirPickerView;
			break;
		case ZGDfiPickerViewBtn.TypeBtn.Next:
			vector += (valueDim + padding) * _vectorDirPickerView;
			break;
			
		default:
			break;
		}

		ChangeBusyState(true);
		// When the spring ends, the cell nearest the center becomes selected.
		SpringPanel.Begin(gameObject, vector, scrollStrength).onFinished = OnNavigationBtnClickSpringFinished;
			
	}
	
	public void OnPress (ZGDfiPickerViewBtn.TypeBtn buttonType, bool isPressed) {
	}
	
	public enum PickerViewMode {
		Horizontal,
		Vertical
	};

}
