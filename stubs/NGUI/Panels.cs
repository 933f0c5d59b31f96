// Stand-in for NGUI (not NGUI): clipped panels, dragging, the spring that moves a panel, centring and tables.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Clip rectangle: centre x, y and size z, w in the panel's local units.</summary>
public class UIPanel : MonoBehaviour {
	public Vector4 clipRange = Vector4.zero;
}

/// <summary>A draggable clipped panel. Drags come from UIDragPanelContents (OnPress/OnDrag); a move shifts
/// the panel and moves its clip range the opposite way, so the visible window stays put.</summary>
public class UIDraggablePanel : MonoBehaviour {
	/// <summary>Per-axis drag factor: (1,0,0) drags along x only.</summary>
	public Vector3 scale = new Vector3(1f, 1f, 0f);
	public Action onDragFinished;
	bool _pressed;

	/// <summary>NGUI moves the content back to its start from the widgets' bounds; no bounds are kept here,
	/// so the panel stays where it is.</summary>
	public void ResetPosition() { }

	public void MoveRelative(Vector3 offset) {
		transform.localPosition += offset;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) {
			Vector4 cr = panel.clipRange;
			cr.x -= offset.x; cr.y -= offset.y;
			panel.clipRange = cr;
		}
	}

	public void Press(bool pressed) {
		if (!enabled) return;
		bool released = _pressed && !pressed;
		_pressed = pressed;
		if (pressed) { SpringPanel sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; }
		if (released && onDragFinished != null) onDragFinished();
	}

	public void Drag(Vector2 delta) {
		if (!enabled) return;
		MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale));
	}
}

/// <summary>Put on the panel's contents: forwards presses and drags to the panel found in the parents.</summary>
public class UIDragPanelContents : MonoBehaviour {
	UIDraggablePanel _panel;

	public UIDraggablePanel draggablePanel {
		get { if (_panel == null) _panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject); return _panel; }
		set { _panel = value; }
	}

	void OnPress(bool pressed) { if (enabled && draggablePanel != null) draggablePanel.Press(pressed); }
	void OnDrag(Vector2 delta) { if (enabled && draggablePanel != null) draggablePanel.Drag(delta); }
}

/// <summary>Moves an object's localPosition towards a target over the frames (the panel's clip range moves
/// the other way), then calls onFinished once.</summary>
public class SpringPanel : MonoBehaviour {
	public Vector3 target;
	public float strength = 10f;
	public Action onFinished;

	/// <summary>Starts (or retargets) the spring on go; set onFinished on the result. It runs in Update, so a
	/// callback set right after Begin is called on a later frame, even when go is already at the target.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update() {
		Vector3 before = transform.localPosition;
		float k = 1f - Mathf.Exp(-strength * Mathf.Max(Time.deltaTime, 0f));
		Vector3 after = Vector3.Lerp(before, target, k);
		bool arrived = (target - after).magnitude < 0.05f;
		if (arrived) after = target;
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		Vector3 offset = after - before;
		if (drag != null) drag.MoveRelative(offset);
		else {
			transform.localPosition = after;
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) { Vector4 cr = panel.clipRange; cr.x -= offset.x; cr.y -= offset.y; panel.clipRange = cr; }
		}
		if (arrived) {
			enabled = false;
			Action done = onFinished;
			if (done != null) done();
		}
	}
}

/// <summary>On the panel's table: Recenter springs the draggable panel (found in the parents) so that the
/// child nearest the clip centre sits at it, then calls onFinished. A finished drag recenters too.</summary>
public class UICenterOnChild : MonoBehaviour {
	public Action onFinished;
	UIDraggablePanel _drag;

	void Start() { Hook(); }

	void Hook() {
		if (_drag != null) return;
		_drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (_drag != null) _drag.onDragFinished += OnDragFinished;
	}

	void OnDragFinished() { if (enabled) Recenter(); }

	public void Recenter() {
		Hook();
		if (_drag == null) return;
		Transform panelTr = _drag.transform;
		UIPanel panel = _drag.GetComponent<UIPanel>();
		Vector3 centre = panel != null ? new Vector3(panel.clipRange.x, panel.clipRange.y, 0f) : Vector3.zero;
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (panelTr.InverseTransformPoint(t.position) - centre).sqrMagnitude;
			if (d < best) { best = d; closest = t; }
		}
		if (closest == null) return;
		Vector3 offset = panelTr.InverseTransformPoint(closest.position) - centre;
		offset.z = 0f;
		if (_drag.scale.x == 0f) offset.x = 0f;
		if (_drag.scale.y == 0f) offset.y = 0f;
		SpringPanel.Begin(_drag.gameObject, panelTr.localPosition - Vector3.Scale(offset, panelTr.localScale), 8f).onFinished = onFinished;
	}
}

/// <summary>Lays its active children out in a grid (columns 0 = one row) in hierarchy order; a cell's size is
/// its BoxCollider's size times its scale (NGUI measures the widgets; no widget sizes are known here).</summary>
public class UITable : MonoBehaviour {
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;

	public List<Transform> children {
		get {
			List<Transform> list = new List<Transform>();
			for (int i = 0; i < transform.childCount; i++) {
				Transform t = transform.GetChild(i);
				if (t.gameObject.activeSelf) list.Add(t);
			}
			return list;
		}
	}

	public virtual void Reposition() {
		List<Transform> list = children;
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		foreach (Transform t in list) {
			BoxCollider box = t.GetComponent<BoxCollider>();
			Vector3 size = Vector3.Scale(box != null ? box.size : Vector3.one, t.localScale);
			float sign = direction == Direction.Down ? -1f : 1f;
			t.localPosition = new Vector3(x + padding.x, sign * (y + padding.y), t.localPosition.z);
			x += size.x + 2f * padding.x;
			rowHeight = Mathf.Max(rowHeight, size.y + 2f * padding.y);
			if (columns > 0 && ++col >= columns) { col = 0; x = 0f; y += rowHeight; rowHeight = 0f; }
		}
	}
}
