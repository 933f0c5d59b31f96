/*
 * Pages menu items into panels. Plain items fill the last panel up to maxPanelItemCount, and a new
 * panel is created under goPanels when it is full. Only visiblePanel is shown, and the up and down
 * buttons step to the neighbouring panel. The title, back, up and down buttons sit at fixed
 * positions outside the panels. They are kept in _nonPanelItems so Show and Hide can switch them
 * together. AddPanel must be called before the first AddItem, and visiblePanel must be assigned
 * before Show, Hide or paging. Up and down visibility is only refreshed while the layout is shown.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

using JalriNor.UnityAux;

internal class ZGDfiDhudLayoutMobile : ZGDfiDhudLayout {
	private int _maxPanelItemCount;
	private float _panelSlotHeight;
	private Vector2 _buttonBackPosition;
	private Vector2 _labelTitlePosition;
	private Vector2 _buttonUpPosition;
	private Vector2 _buttonDownPosition;
	private GameObject _goPanels;
	private ZGDfiDhudLayoutMobilePanel _visiblePanel;
	private List<ZGDfiDhudLayoutMobilePanel> _panels = new List<ZGDfiDhudLayoutMobilePanel>();
	private ZGDfiDhudItemButton _buttonUp = null;
	private ZGDfiDhudItemButton _buttonDown = null;
	private List<ZGDfiDhudItem> _nonPanelItems = new List<ZGDfiDhudItem>();



	public int maxPanelItemCount {
		get { return _maxPanelItemCount; }
		set { _maxPanelItemCount = value; }
	}

	public float panelSlotHeight {
		get { return _panelSlotHeight; }
		set { _panelSlotHeight = value; }
	}

	public Vector2 buttonBackPosition {
		get { return _buttonBackPosition; }
		set { _buttonBackPosition = value; }
	}

	public Vector2 labelTitlePosition {
		get { return _labelTitlePosition; }
		set { _labelTitlePosition = value; }
	}

	public Vector2 buttonUpPosition {
		get { return _buttonUpPosition; }
		set { _buttonUpPosition = value; }
	}

	public Vector2 buttonDownPosition {
		get { return _buttonDownPosition; }
		set { _buttonDownPosition = value; }
	}

	public GameObject goPanels {
		get { return _goPanels; }
		set { _goPanels = value; }
	}

	public ZGDfiDhudLayoutMobilePanel visiblePanel {
		get { return _visiblePanel; }
		set { _visiblePanel = value; }
	}



	// Panels

	public ZGDfiDhudLayoutMobilePanel AddPanel() {
		// Panels are named by their 1-based position: "1", "2", and so on.
		string panelName = (_panels.Count + 1).ToString();

		var goPanel = new GameObject(panelName);
		goPanel.transform.parent = goPanels.transform;
		goPanel.transform.LocalReset();

		var panelScript = goPanel.AddComponent<ZGDfiDhudLayoutMobilePanel>();
		// The slot height is copied when the panel is created, so changing panelSlotHeight later
		// does not affect existing panels.
		panelScript.slotHeight = _panelSlotHeight;

		_panels.Add(panelScript);

		// Adding a second panel is what first makes the down button appear while the layout is
		// shown.
		UpdateButtonUpDownVisibility();

		return panelScript;
	}

	// Add items

	public override void AddItem(ZGDfiDhudItem item) {
		// Last() throws when no panel exists yet.
		var panel = _panels.Last();

		// With a maximum of 4 and a last panel already holding 4 items, the item goes into a
		// freshly added panel.
		if(panel.itemCount >= _maxPanelItemCount) {
			panel = AddPanel();
		}

		panel.AddItem(item);
	}



	// Layout

	protected override void DoAddLabelTitle(ZGDfiDhudItemLabel labelTitle) {
		labelTitle.transform.parent = transform;
		labelTitle.transform.LocalReset();
		labelTitle.transform.localPosition = _labelTitlePosition;

		AddNonPanelItem(labelTitle);
	}

	protected override void DoAddButtonBack(ZGDfiDhudItemButton buttonBack) {
		buttonBack.transform.parent = transform;
		buttonBack.transform.LocalReset();
		buttonBack.transform.localPosition = _buttonBackPosition;

		AddNonPanelItem(buttonBack);
	}

	public void SetupButtonUp(ZGDfiDhudItemButton buttonUp) {
		_buttonUp = buttonUp;
		_buttonUp.transform.parent = transform;
		_buttonUp.transform.LocalReset();
		_buttonUp.transform.localPosition = buttonUpPosition;
		// Button clicks come back to this layout to page between panels.
		_buttonUp.action = OnUpClicked;

		AddNonPanelItem(_buttonUp);
	}

	public void SetupButtonDown(ZGDfiDhudItemButton buttonDown) {
		_buttonDown = buttonDown;
		_buttonDown.transform.parent = transform;
		_buttonDown.transform.LocalReset();
		_buttonDown.transform.localPosition = buttonDownPosition;
		_buttonDown.action = OnDownClicked;

		AddNonPanelItem(_buttonDown);
	}

	private void AddNonPanelItem(ZGDfiDhudItem item) {
		_nonPanelItems.Add(item);

		// Items added while the layout is hidden start inactive and wait for DoShow.
		if(!isShown) { 
			item.gameObject.SetActiveRecursively(false);
		}
	}



	// Callbacks

	private void OnUpClicked(object context) {
		// Paging up is only reachable when the visible panel is not the first, because the
		// visibility update hides the up button there.
		int visiblePanelIndex = _panels.IndexOf(_visiblePanel);
		int newVisiblePanelIndex = visiblePanelIndex - 1;

		_visiblePanel.Hide();
		_visiblePanel = _panels[newVisiblePanelIndex];
		_visiblePanel.Show();

		UpdateButtonUpDownVisibility();
	}

	private void OnDownClicked(object context) {
		int visiblePanelIndex = _panels.IndexOf(_visiblePanel);
		int newVisiblePanelIndex = visiblePanelIndex + 1;

		_visiblePanel.Hide();
		_visiblePanel = _panels[newVisiblePanelIndex];
		_visiblePanel.Show();

		UpdateButtonUpDownVisibility();
	}


	// Update

	private void UpdateButtonUpDownVisibility() {
		// Nothing changes while hidden; DoShow calls this again after activating the buttons so
		// they match the current panel.
		if(isShown) {
			int visiblePanelIndex = _panels.IndexOf(_visiblePanel);

			if(_buttonUp != null) {
				if(visiblePanelIndex == 0) {
					_buttonUp.gameObject.SetActiveRecursively(false);
				} else {
					_buttonUp.gameObject.SetActiveRecursively(true);
				}
			}

			if(_buttonDown != null) {
				// The down button is hidden on the last panel; with a single panel both buttons
				// are hidden.
				if(visiblePanelIndex == _panels.Count - 1) {
					_buttonDown.gameObject.SetActiveRecursively(false);
				} else {
					_buttonDown.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}


	// Presentation

	protected override void DoShow() {
		visiblePanel.Show();

		_nonPanelItems.ForEach(x => {
			x.gameObject.SetActiveRecursively(true);
		});

		// NOTE: To show non-SetActiveRecursively components
		gameObject.active = true;

		// Runs last because the loop above has just activated both buttons; this hides whichever
		// one points past an end.
		UpdateButtonUpDownVisibility();
	}

	protected override void DoHide() {
		visiblePanel.Hide();

		_nonPanelItems.ForEach(x => {
			x.gameObject.SetActiveRecursively(false);
		});

		// NOTE: To hide nodes w/o SetActiveRecursively
		gameObject.active = false;
	}
}
