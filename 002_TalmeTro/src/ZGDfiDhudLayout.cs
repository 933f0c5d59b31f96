/*
 * Base for menu layouts. The public Add, Show and Hide methods record state and then call abstract
 * Do hooks that each layout implements. The flags are set before the hook runs, so a hook already
 * sees the new state. Subclasses read isShown when attaching items so that items added while
 * hidden start inactive.
 */
using UnityEngine;

using JalriNor.UnityAux;
using JalriNor.EditorSupport;

internal abstract class ZGDfiDhudLayout : MonoBehaviour {
	private bool _isShown = false;
	private bool _isButtonBackAdded = false;
	private bool _isLabelTitleAdded = false;



	protected abstract void DoAddLabelTitle(ZGDfiDhudItemLabel labelTitle);
	protected abstract void DoAddButtonBack(ZGDfiDhudItemButton buttonBack);
	/// <summary>
	/// Unlike the title and back button, plain items are not tracked here; each layout handles them
	/// itself.
	/// </summary>
	public abstract void AddItem(ZGDfiDhudItem item);
	protected abstract void DoShow();
	protected abstract void DoHide();



	public bool isShown {
		get { return _isShown; }
		set { _isShown = value; }
	}

	public bool isButtonBackAdded {
		get { return _isButtonBackAdded; }
	}

	public bool isLabelTitleAdded {
		get { return _isLabelTitleAdded; }
	}



	// Setup

	public void AddButtonBack(ZGDfiDhudItemButton buttonBack) {
		_isButtonBackAdded = true;
		DoAddButtonBack(buttonBack);
	}

	public void AddLabelTitle(ZGDfiDhudItemLabel labelTitle) {
		_isLabelTitleAdded = true;
		DoAddLabelTitle(labelTitle);
	}



	// Presentation

	public void Show() {
		_isShown = true;
		DoShow();
	}

	public void Hide() {
		_isShown = false;
		DoHide();
	}
}
