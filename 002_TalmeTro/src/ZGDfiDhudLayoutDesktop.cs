/*
 * Stacks menu items downward from the layout origin: title first, then back button, then plain
 * items in the order added, each followed by its spacing. _curHeight holds the running total, so a
 * new plain item is placed below the rest without moving the others. Adding a title or back button
 * later pushes everything beneath it down, so those paths lay out every plain item again. Each
 * item's y is minus the sum of everything above it plus its own height. Items attached while the
 * layout is hidden are deactivated.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

using JalriNor.UnityAux;


internal class ZGDfiDhudLayoutDesktop : ZGDfiDhudLayout {
	private float _curHeight = 0f;
	private ZGDfiDhudItem _labelTitle = null;
	private ZGDfiDhudItem _buttonBack = null;
	private List<ZGDfiDhudItem> _plainItems = new List<ZGDfiDhudItem>();
	private float _labelTitleSpacing = 10;
	private float _buttonBackSpacing = 10;
	private float _itemPlainSpacing = 5;



	public float labelTitleSpacing {
		get { return _labelTitleSpacing; }
		set { _labelTitleSpacing = value; }
	}

	public float buttonBackSpacing {
		get { return _buttonBackSpacing; }
		set { _buttonBackSpacing = value; }
	}

	public float itemPlainSpacing {
		get { return _itemPlainSpacing; }
		set { _itemPlainSpacing = value; }
	}



	// Setup

	public override void AddItem(ZGDfiDhudItem item) {
		_plainItems.Add(item);
		// The running total includes the new item's spacing, which LayoutLastPlainItem subtracts
		// back out.
		_curHeight += item.height + _itemPlainSpacing;
		AttachItem(item);
		LayoutLastPlainItem();
	}

	protected override void DoAddLabelTitle(ZGDfiDhudItemLabel labelTitle) {
		_labelTitle = labelTitle;
		_curHeight += labelTitle.height + _labelTitleSpacing;
		AttachItem(labelTitle);
		LayoutLabelTitle();
		// A title added after the back button pushes the button down, so the button is placed
		// again below the title; a back button added later never moves the title.
		TryLayoutButtonBack();
		LayoutPlainItems();
	}

	protected override void DoAddButtonBack(ZGDfiDhudItemButton buttonBack) {
		_buttonBack = buttonBack;
		_curHeight += buttonBack.height + _buttonBackSpacing;
		AttachItem(buttonBack);
		LayoutButtonBack();
		LayoutPlainItems();
	}


	// Presentation

	protected override void DoShow() {
		gameObject.SetActiveRecursively(true);
	}

	protected override void DoHide() {
		gameObject.SetActiveRecursively(false);
	}



	// Utility

	private void AttachItem(ZGDfiDhudItem item) {
		item.transform.parent = transform;
		item.transform.LocalReset();

		// Reads the base isShown so that items added to a hidden menu do not show up on their own.
		if(!isShown) { 
			item.gameObject.SetActiveRecursively(false);
		}
	}

	private void LayoutLastPlainItem() {
		var lastPlainItem = _plainItems.Last();
		// With a title of height 20 and spacing 10 and one item of height 30 and spacing 5,
		// _curHeight is 65 and the item goes to y = -60. That is the same value LayoutPlainItems
		// would give.
		float lastPlainItemHeight = -(_curHeight - _itemPlainSpacing);
		lastPlainItem.transform.SetLocalPosition(0, lastPlainItemHeight, 0f);
	}

	private void LayoutPlainItems() {
		// Recomputes from zero rather than using _curHeight, summing the title and back-button
		// blocks before the first plain item.
		float curHeight = 0f;

		if(_labelTitle != null) { 
			curHeight += _labelTitle.height + _labelTitleSpacing;
		}
		if(_buttonBack != null) {
			curHeight += _buttonBack.height + _buttonBackSpacing;
		}

		foreach(var plainItem in _plainItems) {
			var y = -(curHeight + plainItem.height);
			plainItem.transform.SetLocalPosition(0, y, 0);
			curHeight += plainItem.height + _itemPlainSpacing;
		}
	}

	private void LayoutLabelTitle() {
		float posY = -_labelTitle.height;
		_labelTitle.transform.SetLocalPosition(0, posY, 0f);
	}

	private void TryLayoutLabelTitle() {
		if(_labelTitle != null) { 
			LayoutLabelTitle();
		}
	}

	/// <summary>
	/// The back button sits under the title block when there is a title, otherwise at the top.
	/// </summary>
	private void LayoutButtonBack() {
		float curY = 0f;
		if(_labelTitle != null) { 
			curY = _labelTitle.height + _labelTitleSpacing;
		} else {
			curY = 0;
		}

		float posY = -(curY + _buttonBack.height);
		_buttonBack.transform.SetLocalPosition(0, posY, 0f);
	}

	private void TryLayoutButtonBack() {
		if(_buttonBack != null) { 
			LayoutButtonBack();
		}
	}

}
