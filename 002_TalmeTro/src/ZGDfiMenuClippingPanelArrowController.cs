/*
 * Drives the up and down arrows of a scrolling list of equal-height rows. Every frame it checks
 * whether the first and last rows of the panel's "table" child fall inside the camera's viewport.
 * Each arrow's sprite is set to the active or passive sprite from that check. A click springs the
 * panel by whole rows, at most maxCellScrollCount rows at a time. The first and last visible rows
 * are found by viewport tests, and a click is ignored when the list already shows that end.
 */
using UnityEngine;

internal class ZGDfiMenuClippingPanelArrowController : MonoBehaviour, ZGDfiIButtonDelegate<ZGDfiMenuClippingPanelBtn.BtnType> {
	/// <summary>
	/// The active sprite marks an arrow that can still scroll. The passive sprite marks an arrow
	/// whose end of the list is already visible.
	/// </summary>
	private const string _sptArrowActiveName = "spt_arrow12";
	private const string _sptArrowPassiveName = "spt_arrow10";
	public GameObject scrollingPanel;
	private ZGDfiButton _btnUp;
	private ZGDfiButton _btnDown;
	private Transform _trTable;
	private Camera _camera;
	private UIDraggablePanel _draggablePanel;

	/* costants to tune */
	public int cellHeight = 64;
	/// <summary>
	/// Upper limit on rows moved by one click. cellHeight (64) converts rows into local units.
	/// </summary>
	public int maxCellScrollCount = 5;

	/// <summary>
	/// Needs children named "btn_up" and "btn_down", a Camera on the parent transform, and a
	/// UIDraggablePanel with a "table" child on scrollingPanel. If any of these is missing, a null
	/// reference follows here or later.
	/// </summary>
	public void Start() {
		Transform btnUpTransform = transform.Find("btn_up");
		_btnUp = btnUpTransform.GetComponent<ZGDfiButton>();

		Transform btnDownTransform = transform.Find("btn_down");
		_btnDown = btnDownTransform.GetComponent<ZGDfiButton>();

		_draggablePanel = scrollingPanel.GetComponent<UIDraggablePanel>();
		_trTable = scrollingPanel.transform.Find("table");
		Transform uiCamera = transform.parent;
		_camera = uiCamera.GetComponent<Camera>();

		_draggablePanel.ResetPosition();
	}

	/// <summary>
	/// Runs every frame. An arrow is active when its end row is outside the view. With an empty
	/// table, both arrows keep whatever state they had last.
	/// </summary>
	public void Update() {
		int count = _trTable.childCount;
		if (count > 0) {
			bool isVisibleChild0 = IsVisibleChild0();
			ChangeArrowState(_btnUp, !isVisibleChild0);

			bool isVisibleChildLast = IsVisibleChildLast();
			ChangeArrowState(_btnDown, !isVisibleChildLast);
		}
	}

	private bool IsVisibleChildLast() {
		bool result = false;
		int count = _trTable.childCount;
		if (count > 0) {
			Transform childLast = _trTable.GetChild(count - 1);
			result = IsGoVisible(_camera, childLast.gameObject);
		}
		return result;
	}

	private bool IsVisibleChild0() {
		bool result = false;
		int count = _trTable.childCount;
		if (count > 0) {
			Transform child0 = _trTable.GetChild(0);
			result = IsGoVisible(_camera, child0.gameObject);
		}
		return result;
	}

	/// <summary>
	/// Tests the object's pivot position only, and only vertically: a row counts as visible when
	/// its viewport y lies in 0..1, whatever its x.
	/// </summary>
	private static bool IsGoVisible(Camera targetCamera, GameObject go) {
		Vector3 viewportGoPosition = targetCamera.WorldToViewportPoint(go.transform.position);
		return viewportGoPosition.y >= 0 && viewportGoPosition.y <= 1;
	}

	/// <summary>
	/// All three button states and the shown sprite get the same name, so pressing or locking does
	/// not change the arrow's look.
	/// </summary>
	private static void ChangeArrowState(ZGDfiButton btn, bool isActive) {
		string sptName = isActive ? _sptArrowActiveName : _sptArrowPassiveName;
		btn.sptNormal = sptName;
		btn.sptPressed = sptName;
		btn.sptLocked = sptName;
		btn.target.spriteName = sptName;
	}

	/// <summary>
	/// Scans from the top and returns the first visible row index, or -1 if no row is visible.
	/// </summary>
	private int GetUpperVisibleElementIndex() {
		int result = -1;
		for (int i = 0; i < _trTable.childCount; ++i) {
			Transform child = _trTable.GetChild(i);
			bool isVisible = IsGoVisible(_camera, child.gameObject);
			if (isVisible) {
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Scans from the bottom and returns the last visible row index, or -1.
	/// </summary>
	private int GetLowerVisibleElementIndex() {
		int result = -1;
		for (int i = _trTable.childCount - 1; i >= 0; --i) {
			Transform child = _trTable.GetChild(i);
			bool isVisible = IsGoVisible(_camera, child.gameObject);
			if (isVisible) {
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Down example: 20 rows, last visible index 9, so d = min(20-9-1, 5) = 5 and y rises by 5*64 =
	/// 320. Up example: first visible index 3, so d = min(3, 5) = 3 and y drops by 192.
	/// </summary>
	public void OnClick(ZGDfiMenuClippingPanelBtn.BtnType buttonType, object buttonTag) {
		bool shouldHandleClick = ShouldHandleClick(buttonType);
		if (!shouldHandleClick) {
			return;
		}
		Vector3 position = scrollingPanel.transform.localPosition;
		int cell_height = cellHeight;

		switch (buttonType) {
			case ZGDfiMenuClippingPanelBtn.BtnType.Down:
				int i = GetLowerVisibleElementIndex();
				int d = System.Math.Min(_trTable.childCount - i - 1, maxCellScrollCount);
				position += new Vector3(0, cell_height * d, 0);
				break;
			case ZGDfiMenuClippingPanelBtn.BtnType.Up:
				int i2 = GetUpperVisibleElementIndex();
				int d2 = System.Math.Min(i2, maxCellScrollCount);
				position += new Vector3(0, -cell_height * d2, 0);
				break;
			default:
				break;
		}

		// Spring strength passed to NGUI's SpringPanel, which animates the panel toward the target
		// rather than jumping to it.
		const float strength = 50.0f;
		SpringPanel.Begin(scrollingPanel, position, strength);
	}

	/// <summary>
	/// Down is handled only while the last row is hidden, and Up only while the first row is
	/// hidden. Any other type is refused.
	/// </summary>
	private bool ShouldHandleClick(ZGDfiMenuClippingPanelBtn.BtnType btnType) {
		bool shouldHandleClick = false;
		switch (btnType) {
			case ZGDfiMenuClippingPanelBtn.BtnType.Down:
				shouldHandleClick = !IsVisibleChildLast();
				break;
			case ZGDfiMenuClippingPanelBtn.BtnType.Up:
				shouldHandleClick = !IsVisibleChild0();
				break;
			default:
				break;
		}
		return shouldHandleClick;
	}

	/// <summary>
	/// Presses are ignored. Only clicks move the list.
	/// </summary>
	public void OnPress(ZGDfiMenuClippingPanelBtn.BtnType buttonType, bool isPressed) {
		return;
	}
}
