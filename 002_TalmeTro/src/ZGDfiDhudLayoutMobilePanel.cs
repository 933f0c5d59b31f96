using UnityEngine;
using System.Collections.Generic;

using JalriNor.UnityAux;

/// <summary>
/// One page of the mobile DHUD layout: its items stand one slot below another. A page is hidden
/// until shown; items added while hidden stay hidden.
/// </summary>
internal class ZGDfiDhudLayoutMobilePanel : MonoBehaviour {
	private float _slotHeight;
	private bool _isShown = false;
	private List<ZGDfiDhudItem> _items = new List<ZGDfiDhudItem>();

	public float slotHeight {
		get { return _slotHeight; }
		set { _slotHeight = value; }
	}

	public int itemCount {
		get { return _items.Count; }
	}

	public void AddItem(ZGDfiDhudItem item) {
		item.transform.parent = transform;
		item.transform.LocalReset();
		item.transform.SetLocalPosition(0, -_items.Count * _slotHeight, 0f);
		_items.Add(item);

		if(!_isShown) {
			item.gameObject.SetActiveRecursively(false);
		}
	}

	public void Show() {
		_isShown = true;
		gameObject.SetActiveRecursively(true);
	}

	public void Hide() {
		_isShown = false;
		gameObject.SetActiveRecursively(false);
	}
}
