/*
 * Arrow control for a scrolling text area. The visibility tests and arrow sprite switching match
 * the row-based panel controller. The difference is that each click springs the panel by a fixed
 * scrollDelta (40 local units by default) instead of by whole rows. A click is ignored when the
 * first or last child of "table" is already inside the camera's vertical viewport range.
 */
using UnityEngine;

internal class ZGDfiMenuClippingTextArrowController : MonoBehaviour, ZGDfiIButtonDelegate<ZGDfiMenuClippingTextBtn.BtnType> {
	private const string _sptArrowActiveName = "spt_arrow12";
	private const string _sptArrowPassiveName = "spt_arrow10";
	public GameObject scrollingPanel;
	private ZGDfiButton _btnUp;
	private ZGDfiButton _btnDown;
	private Transform _trTable;
	private Camera _camera;
	private UIDraggablePanel _draggablePanel;

	/* costants to tune */
	public int scrollDelta = 40;

	/// <summary>
	/// Expects "btn_up" and "btn_down" children, a Camera on the parent, and a "table" child plus a
	/// UIDraggablePanel on scrollingPanel. ResetPosition returns the panel to its start before the
	/// first Update reads visibility.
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
	/// Each frame, each arrow is switched to active while its end child is out of view. An empty
	/// table leaves the sprites untouched.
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
	/// Uses only the pivot's vertical viewport coordinate. A child whose pivot is at y 0..1 counts
	/// as visible, even if part of it is clipped.
	/// </summary>
	private static bool IsGoVisible(Camera targetCamera, GameObject go) {
		Vector3 viewportGoPosition = targetCamera.WorldToViewportPoint(go.transform.position);
		return viewportGoPosition.y >= 0 && viewportGoPosition.y <= 1;
	}

	private static void ChangeArrowState(ZGDfiButton btn, bool isActive) {
		string sptName = isActive ? _sptArrowActiveName : _sptArrowPassiveName;
		btn.sptNormal = sptName;
		btn.sptPressed = sptName;
		btn.sptLocked = sptName;
		btn.target.spriteName = sptName;
	}

	/// <summary>
	/// Returns false for any type other than Up or Down, so unknown buttons never scroll.
	/// </summary>
	private bool IsShouldMove(ZGDfiMenuClippingTextBtn.BtnType buttonType) {
		bool result = false;
		switch (buttonType) {
			case ZGDfiMenuClippingTextBtn.BtnType.Up:
				result = !IsVisibleChild0();
				break;
			case ZGDfiMenuClippingTextBtn.BtnType.Down:
				result = !IsVisibleChildLast();
				break;
		}
		return result;
	}

	/// <summary>
	/// Down raises local y by scrollDelta, and Up lowers it. With the default 40, three Down clicks
	/// target y + 120 from where the panel stood at each click.
	/// </summary>
	public void OnClick(ZGDfiMenuClippingTextBtn.BtnType buttonType, object buttonTag) {
		bool isShouldMove = IsShouldMove(buttonType);
		if (!isShouldMove) {
			return;
		}

		Vector3 position = scrollingPanel.transform.localPosition;
		switch (buttonType) {
			case ZGDfiMenuClippingTextBtn.BtnType.Down:
				position += new Vector3(0, scrollDelta, 0);
				break;
			case ZGDfiMenuClippingTextBtn.BtnType.Up:
				position += new Vector3(0, -scrollDelta, 0);
				break;
			default:
				break;
		}

		const float strength = 50.0f;
		SpringPanel.Begin(scrollingPanel, position, strength);
	}

	/// <summary>
	/// Presses do nothing. Scrolling happens only on click.
	/// </summary>
	public void OnPress(ZGDfiMenuClippingTextBtn.BtnType buttonType, bool isPressed) {
		return;
	}
}
