/*
 * Pauses and resumes gameplay through a locker. Pause and Unpause hand DoPause and DoUnpause to
 * the locker, and isPaused reports the locker's state. DoPause freezes scaled time, locks the
 * gameplay control context and pauses the timer. DoUnpause reverses those steps, restoring time
 * scale last. DoEnd resets time scale if the module ends while paused, so later scenes are not
 * left frozen.
 */
using UnityEngine;
using JalriNor.Skeleton;

internal class ZGDfiGpModulePause : ZGDfiGpModule {

	//--------------------------------------------------------------------------
	#region MEMBERS

	ZLocker _lockerPause = new ZLockerTrigger();

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region INTERFACES

	protected override void DoEnd() {
		if (isPaused) {
			Time.timeScale = 1.0f;
		}
	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region INTERFACE

	public bool isPaused {
		get { return _lockerPause.isLocked; }
	}

	public ZGDfiGpModuleControl gpModuleControl {
		// Looked up on each access and may be null, so both Do methods check it.
		get { return ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleControl>(); }
	}

	public ZGDfiGpModuleTimer gpModuleTimer {
		get { return ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleTimer>(); }
	}

	public void Pause() {
		_lockerPause.Lock(DoPause);
	}

	public void Unpause() {
		_lockerPause.Unlock(DoUnpause);
	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region UTIL

	void DoPause() {
		// A time scale of zero stops scaled time and physics; real-time counters keep running.
		Time.timeScale = 0.0f;
		
		if (gpModuleControl != null) {
			gpModuleControl.control.GetContext(ZGDfiControlContext.ContextType.Gameplay).Lock();
		}

		if (gpModuleTimer != null) {
			gpModuleTimer.PauseTimer();
		}
	}

	void DoUnpause() {

		if (gpModuleControl != null) {
			gpModuleControl.control.GetContext(ZGDfiControlContext.ContextType.Gameplay).Unlock();
		}

		if (gpModuleTimer != null) {
			gpModuleTimer.ResumeTimer();
		}

		Time.timeScale = 1.0f;
	}

	#endregion
	//======================================

}
