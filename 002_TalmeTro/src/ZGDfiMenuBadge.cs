/*
 * Abstract badge component that forwards Unity's Start, and its own Push and Pop, to overridable
 * hooks. Push stores its context before DoPush runs.
 */
using UnityEngine;

internal abstract class ZGDfiMenuBadge : MonoBehaviour {
	private object _context;

	protected ZGDfiMenuBadge() {
	}

	public void Start() {
		DoStart();
	}

	protected object context {
		get { return _context; }
	}

	public void Push(object context = null) {
		_context = context;
		DoPush();
	}

	public void Pop() {
		DoPop();
	}

	protected virtual void DoStart() {
	}

	protected virtual void DoPush() {
	}

	protected virtual void DoPop() {
	}
}
