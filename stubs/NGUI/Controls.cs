// Stand-in for NGUI (not NGUI): buttons, checkbox, slider, input, anchor, root and camera.
// Input messages (OnClick, OnPress...) come from the host or a test, as NGUI's camera would send them.
using System;
using UnityEngine;

/// <summary>Button colouring: isEnabled switches the object's collider, as NGUI's button does.</summary>
public class UIButton : MonoBehaviour {
	public Color defaultColor = Color.white;
	bool _isEnabled = true;

	public bool isEnabled {
		get { Collider c = GetComponent<Collider>(); return c != null ? c.enabled : _isEnabled; }
		set { _isEnabled = value; Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
	}
}

public class UIButtonScale : MonoBehaviour { }

/// <summary>Swaps the target sprite between the normal, hover and pressed names.</summary>
public class UIImageButton : MonoBehaviour {
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void OnHover(bool isOver) { if (enabled && target != null) target.spriteName = isOver ? hoverSprite : normalSprite; }
	void OnPress(bool isDown) { if (enabled && target != null) target.spriteName = isDown ? pressedSprite : normalSprite; }
}

/// <summary>Plays its clip on a click (NGUITools.PlaySound plays nothing here).</summary>
public class UIButtonSound : MonoBehaviour {
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;

	void OnClick() { if (enabled) NGUITools.PlaySound(audioClip, volume, pitch); }
}

/// <summary>A click flips isChecked.</summary>
public class UICheckbox : MonoBehaviour {
	public bool isChecked = true;

	void OnClick() { if (enabled) isChecked = !isChecked; }
}

/// <summary>Value 0..1; a changed value (or ForceUpdate) resizes the foreground, moves the thumb and sends
/// functionName(float) to the eventReceiver.</summary>
public class UISlider : MonoBehaviour {
	public enum Direction { Horizontal, Vertical }

	public Direction direction = Direction.Horizontal;
	public Transform foreground;
	public Transform thumb;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public Vector2 fullSize = Vector2.zero;
	float _value = 1f;

	public float sliderValue { get { return _value; } set { Set(value, false); } }
	public void ForceUpdate() { Set(_value, true); }

	void Set(float value, bool force) {
		value = Mathf.Clamp01(value);
		if (!force && value == _value) return;
		_value = value;
		bool horizontal = direction == Direction.Horizontal;
		if (foreground != null) {
			Vector3 s = foreground.localScale;
			if (horizontal) { s.x = fullSize.x * value; if (fullSize.y != 0) s.y = fullSize.y; }
			else { s.y = fullSize.y * value; if (fullSize.x != 0) s.x = fullSize.x; }
			foreground.localScale = s;
		}
		if (thumb != null) {
			Vector3 p = thumb.localPosition;
			Vector3 origin = foreground != null ? foreground.localPosition : Vector3.zero;
			if (horizontal) p.x = origin.x + fullSize.x * value; else p.y = origin.y + fullSize.y * value;
			thumb.localPosition = p;
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, _value, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A text field: text is shown in the label if one is set; onSubmit is raised by whoever submits
/// (a test calls it with the text, as NGUI does on Return).</summary>
public class UIInput : MonoBehaviour {
	public UILabel label;
	public Action<string> onSubmit;
	string _text = "";

	public string text {
		get { return _text; }
		set { _text = value ?? ""; if (label != null) label.text = _text; }
	}
}

/// <summary>Anchor to a side of the screen: the settings are kept; nothing is repositioned.</summary>
public class UIAnchor : MonoBehaviour {
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
}

/// <summary>UI root: the height the UI is laid out for (the screen's when automatic).</summary>
public class UIRoot : MonoBehaviour {
	public bool automatic = true;
	public int manualHeight = 720;

	public int activeHeight { get { return automatic ? Mathf.Max(2, Screen.height) : manualHeight; } }
}

/// <summary>The UI camera: no raycasting; input messages are sent by the host or a test.</summary>
public class UICamera : MonoBehaviour {
	/// <summary>The object with keyboard focus.</summary>
	public static GameObject selectedObject;
}
