/*
 * Opens and closes the in-game menu when the control motion pool reports a ToggleIgm click. While
 * the menu exists, its buttons report clicks here, a local game is paused and the Gameplay control
 * context is locked; hiding undoes each step. The _igm reference doubles as the open or closed
 * flag.
 */
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiIgmConductor : MonoBehaviour, ZGDfiIButtonDelegate<ZGDfiIgmBtn.BtnType> {
	public GameObject			prefabIgm;
	private ZGDfiMotionPool		_motionPool;
	private GameObject			_igm;
	private ZGDfiUiGridCellController	_gridCellController;

	private void Start() {
		_motionPool = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleControl>().motionPool;
	}

	private void Update() {
		ZGDfiMotionClick motionClick = (ZGDfiMotionClick)_motionPool.GetMotion(ZGDfiMotion.Type.ToggleIgm);
		// A click motion that is still running toggles the menu; an ended or absent one is
		// ignored.
		bool playClick = (motionClick != null && motionClick.isEnded == false);
		if (playClick) {
			ToggleIgm();
		}
	}

	public void ToggleIgm() {
		if (_igm != null) {
			HideIgm();
		} else {
			ShowIgm();
		}
	}

	private void ShowIgm() {
		_igm = (GameObject)Instantiate(prefabIgm);
		ZGDfiIgmBtn[] arrBtnUiIgm = _igm.GetComponentsInChildren<ZGDfiIgmBtn>();
		foreach (ZGDfiIgmBtn btnUiIgm in arrBtnUiIgm) {
			// Each menu button reports its clicks back to this object through OnClick.
			btnUiIgm.buttonDelegate = this;
		}

		// Pausing happens only in local games; HideIgm checks the same flag before it unpauses.
		if (ZScriptController<ZGDfiGpController>.Find().gpConfig.isLocal) {
			ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleLocal>().Pause();
		}

		ZGDfiControl control = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleControl>().control;
		control.LockContext(ZGDfiControlContext.ContextType.Gameplay);

		_gridCellController = _igm.GetComponent<ZGDfiUiGridCellController>();
		_gridCellController.Init(null);
	}

	private void HideIgm() {
		_gridCellController.Lock();

		// Delegates are cleared before Destroy so no button calls back into this object once the
		// menu is gone.
		ZGDfiIgmBtn[] arrBtnUiIgm = _igm.GetComponentsInChildren<ZGDfiIgmBtn>();
		foreach (ZGDfiIgmBtn btnUiIgm in arrBtnUiIgm) {
			btnUiIgm.buttonDelegate = null;
		}

		Destroy(_igm);
		_igm = null;

		if (ZScriptController<ZGDfiGpController>.Find().gpConfig.isLocal) {
			ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleLocal>().Unpause();
		}

		ZGDfiControl control = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleControl>().control;
		control.UnlockContext(ZGDfiControlContext.ContextType.Gameplay);

		_gridCellController.Lock();
	}

	public void OnClick(ZGDfiIgmBtn.BtnType buttonType, object buttonTag)	{
		switch (buttonType) {
			case ZGDfiIgmBtn.BtnType.Resume: HideIgm(); break;
			// Exit does not call HideIgm; it hands straight to ExitToMenu.
			case ZGDfiIgmBtn.BtnType.Exit: ZScriptController<ZGDfiGpController>.Find().ExitToMenu(null); break;

			default: break;
		}
	}

	/// <summary>
	/// Empty, since only clicks matter, but the button delegate interface requires it.
	/// </summary>
	public void OnPress(ZGDfiIgmBtn.BtnType buttonType, bool isPressed) {
	}
}
