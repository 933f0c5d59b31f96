/*
 * Regenerates a profile's energy over time, at one unit per 1200-second step, up to 6. When a
 * profile loads, and each time an accumulation process ends, it credits the whole steps elapsed
 * since energyAccumStartTime. It then starts a new process for the rest of the current step. Other
 * energy changes start a full-length step if none is running, and a flag keeps that handler quiet
 * during this class's own updates.
 */
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;

internal class ZGDfiEnergyManager : ZScriptGlob<ZGDfiEnergyManager> {
	#region Properties
	#endregion

	#region Public and protected methods
	public ZGDfiEnergyManager() {

	}

	protected override void DoPostLoad() {
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnProfileChanged;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventEnergyAccumProcessEnd += OnEnergyAccumProcessEnd;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileEnergyChange += OnProfileEnergyChange;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationForeground += OnAppForeground;
	}
	#endregion

	#region Events
	void OnProfileChanged(ZProfile profile) {
		if (profile != null) {
			_energyChanging = true;
			var now = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
			var deltaTime = (now - ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyAccumStartTime).TotalSeconds; 
			// Counts whole elapsed steps, limited by the free slots below MAX_ENERGY: 3000 s gives
			// 2, but with energyCount 5 only 1 is added.
			var deltaEnergy = (int)(deltaTime / (ENERGY_ACCUM_STEP_DURATION));
			if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount < MAX_ENERGY) {
				var e = (int)System.Math.Min(deltaEnergy, MAX_ENERGY - ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount);
				ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddEnergy((int)e);
			}

			// Employ accum actions: the rest of the step under way, e.g. 3000 s elapsed leaves 600 s.
			var duration = ENERGY_ACCUM_STEP_DURATION - (int)deltaTime % ENERGY_ACCUM_STEP_DURATION;
			TryEnableProfileEnergyAccum(duration);

			_energyChanging = false;
		}
	}

	void OnEnergyAccumProcessEnd() {
		_energyChanging = true;
		var now = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
		var deltaTime = (now - ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyAccumStartTime).TotalSeconds;
		var deltaEnergy = deltaTime / ENERGY_ACCUM_STEP_DURATION;
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount < MAX_ENERGY) {
			var e = 1;
			// Here deltaEnergy is fractional. 3000 s gives 2.5, so e becomes 2 when at least 2
			// slots are free, while anything up to exactly 2 steps credits 1.
			if (deltaEnergy > 2) {
				e = (int)System.Math.Min(deltaEnergy, MAX_ENERGY - ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount);
			}
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddEnergy((int)e);
		}

		// Employ accum actions
		var duration = ENERGY_ACCUM_STEP_DURATION - (int)deltaTime % ENERGY_ACCUM_STEP_DURATION;
		TryEnableProfileEnergyAccum(duration);
		_energyChanging = false;
		// Saves the profile only after the energy credit and the new process are both in place.
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
	}

	void OnProfileEnergyChange(int deltaEnergy) {
		// Skipped while the two handlers above run, so their own energy updates do not start a
		// process with a full 1200 s step.
		if (!_energyChanging) {
			TryEnableProfileEnergyAccum(ENERGY_ACCUM_STEP_DURATION);
		}
	}

	void OnAppForeground() {

	}
	#endregion

	#region Core and internal methods
	/// <summary>
	/// Does nothing without a profile, at full energy, or while a process already exists, so a
	/// second call keeps the first duration.
	/// </summary>
	static void TryEnableProfileEnergyAccum(int duration) {
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile &&
		    ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount < MAX_ENERGY &&
		    !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IsProcessEnergyAccumExist()) {

			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.EnableProfileEnergyAccum(duration);
			ZScriptEgoist<ZGDfiLocalNotificationManager>.sharedInstance.ReScheduleNotifications();
		}
	}
	#endregion

	#region Fields
	const int MAX_ENERGY = 6;
	const int ENERGY_ACCUM_STEP_DURATION = 1200;

	bool _energyChanging;
	#endregion
}
