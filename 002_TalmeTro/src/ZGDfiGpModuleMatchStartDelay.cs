/*
 * Holds the match in a short countdown before play starts. When the module begins, it pauses the
 * match timer, locks the gameplay control context and ends every cursor that is currently begun,
 * keeping a list of them. Update then counts real time rather than scaled game time. Each time the
 * count crosses a whole second, it announces the seconds left, unless the pause module reports a
 * pause. Once four seconds have passed, it reverses all three steps once and disables itself so
 * Update stops running.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;

internal class ZGDfiGpModuleMatchStartDelay : ZGDfiGpModule {

	//--------------------------------------------------------------------------
	#region MEMBERS

	private const int _delay = 4;
	float _elapsed;
	float _prevUnityTime;

	List<RenlaVanCursor> _pausedAiCursors = new List<RenlaVanCursor>();

	#endregion
	//======================================



	//--------------------------------------------------------------------------
	#region CALLBACKS

	void Awake() {
		// Seeds the reference time so the first Update does not add the whole time since startup;
		// DoBegin seeds it again when the module starts.
		_prevUnityTime = Time.realtimeSinceStartup;
	}

	void Update() {
		// Whole seconds before this frame's time is added, so the check below fires once per
		// second boundary; e.g. 0.98 plus 0.05 gives 1.03, and 0 against 1 fires with 4 - 1 = 3.
		int ip0 = (int)_elapsed;
		// Real time is unaffected by Time.timeScale, so the count keeps running while the pause
		// module has the game paused; only the announcement is skipped then.
		float updatedUnityTime = Time.realtimeSinceStartup;
		float diff = updatedUnityTime - _prevUnityTime;
		_prevUnityTime = updatedUnityTime;
		_elapsed += diff;

		if (ip0 != (int)_elapsed) {
			ZGDfiGpModulePause gpModulePause = ZGDfiGpController.Find().TryGetModule<ZGDfiGpModulePause>();
			if (gpModulePause == null || !gpModulePause.isPaused) {
				// Values announced run 3, 2, 1, 0; a frame that jumps past several boundaries
				// announces only the newest value.
				int currentSeconds = _delay - (int)_elapsed;
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStartDelaySecondsLeft.Invoke(currentSeconds);
			}
		}
		
		// Disabling inside TryDisableMatchDelay stops Update, so this restore path runs once.
		if ((int)_elapsed >= _delay)
			TryDisableMatchDelay();
	}

	#endregion
	//======================================



	//----------------------------------------------------------------------
	#region OVERRIDES

	public override GpModulePriority priority {
		get {
			return GpModulePriority.Low;
		}
	}

	protected override void DoBegin() {
		_elapsed = 0.0f;
		_prevUnityTime = Time.realtimeSinceStartup;
		TryEnableMatchDelay();
	}

	protected override void DoEnd() {
		this.enabled = false;
	}

	#endregion
	//======================================



	//--------------------------------------------------------------------------
	#region UTILS

	void TryEnableMatchDelay() {
		ZGDfiGpModuleTimer gpModuleTimer = ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleTimer>();
		if (gpModuleTimer != null) {
			gpModuleTimer.PauseTimer();
		}

		ZGDfiControl control = ZGDfiGpController.TryFind().GetModule<ZGDfiGpModuleControl>().control;
		control.LockContext(ZGDfiControlContext.ContextType.Gameplay);

		RenlaVanConductor conductor = RenlaVanConductor.Find();
		foreach (RenlaVanCursor cIt in conductor.allCursors) {
			if (cIt.isBegun) {
				cIt.End();
				// Only cursors that were begun here are recorded, so only those are begun again
				// when the delay ends.
				_pausedAiCursors.Add(cIt);
			}
		}
	}

	void TryDisableMatchDelay() {
		ZGDfiGpModuleTimer gpModuleTimer = ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleTimer>();
		if (gpModuleTimer != null) {
			gpModuleTimer.ResumeTimer();
		}

		ZGDfiControl control = ZGDfiGpController.TryFind().GetModule<ZGDfiGpModuleControl>().control;
		control.UnlockContext(ZGDfiControlContext.ContextType.Gameplay);

		foreach (RenlaVanCursor cIt in _pausedAiCursors) {
			cIt.Begin();
		}
		// Emptied so a later begin does not restart cursors from an earlier round.
		_pausedAiCursors.Clear();

		this.enabled = false;
	}

	#endregion
	//======================================


}
