/*
 * Adds the timer view under this object at Start, but only when the current game has a timer end
 * condition or a challenge module.
 */
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiHudTimerController : MonoBehaviour {
	private const float			_offsetYOuya	= -60f;
	public  GameObject			viewPrefab;
	private ZGDfiHudConductor	_hudConductor;

	private void Start() {
		ZGDfiGpController gpController = ZScriptController<ZGDfiGpController>.Find();
		// Without either feature, no view is created and nothing is shown.
		bool enableTimer = (gpController.TryGetEgCondition<ZGDfiEgConditionTimer>() != null);
		bool enableChallenge = (gpController.TryGetModule<ZGDfiGpModuleChallenge>() != null);
		if (enableTimer || enableChallenge) {
			GameObject go = (GameObject)Instantiate(viewPrefab);
			go.transform.parent = transform;
			go.transform.LocalReset();
		}
	}
}
