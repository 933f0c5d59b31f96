using UnityEngine;

/// <summary>
/// Base of the touchable NGUI controls (buttons, trigger views, table and picker cells). It counts
/// the controls held down across all controls, so that a click made while another control is
/// still held (multi-touch) can be dropped.
/// </summary>
public abstract class ZGDfiUiControl : MonoBehaviour
{
	static int _pressedControlsCount;

	public virtual bool isLocked { get; set; }

	/// <summary>
	/// True while some control is still held down.
	/// </summary>
	protected bool isMultiTouch
	{
		get { return _pressedControlsCount > 0; }
	}

	/// <summary>
	/// Called from OnPress; NGUI sends OnPress(false) before OnClick, so a lone click sees no
	/// control held.
	/// </summary>
	protected void ChangePressedControlsCount(bool isDown)
	{
		_pressedControlsCount += isDown ? 1 : -1;
	}
}
