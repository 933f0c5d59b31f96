using UnityEngine;

/// <summary>
/// Base of the gameplay controller's modules. The controller begins them in priority order (high
/// first) when the match begins, and ends them when the game ends.
/// </summary>
internal abstract class ZGDfiGpModule : MonoBehaviour {

	public enum GpModulePriority {
		Low,
		Normal,
		High
	}

	private ZGDfiGpController _gpController;
	private bool _isBegun;

	public ZGDfiGpController gpController {
		get { return _gpController; }
		set { _gpController = value; }
	}

	public virtual GpModulePriority priority {
		get { return GpModulePriority.Normal; }
	}

	public bool isBegun {
		get { return _isBegun; }
	}

	/// <summary>
	/// The flag is set before the hook, so DoBegin already sees isBegun as true.
	/// </summary>
	public void Begin() {
		_isBegun = true;
		DoBegin();
	}

	public void End() {
		_isBegun = false;
		DoEnd();
	}

	public void TryEnd() {
		if (_isBegun) {
			End();
		}
	}

	protected virtual void DoBegin() {
	}

	protected virtual void DoEnd() {
	}
}
