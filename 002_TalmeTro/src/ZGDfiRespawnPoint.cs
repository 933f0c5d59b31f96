using System;

using UnityEngine;

/// <summary>
/// A place where a dead actor comes back (scene object). It registers itself with the gameplay
/// controller's object registry, as actors do. The respawn effect is its "respawn" action, when it
/// has an action aspect.
/// </summary>
public class ZGDfiRespawnPoint : MonoBehaviour {

	public event Action eventPlayEffect = delegate {};

	private void Start() {
		ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleGpo>().respawnPoints.Register(this);
	}

	private void OnDestroy() {
		var gpController = ZGDfiGpController.TryFind();
		if (gpController != null) {
			gpController.TryGetModule<ZGDfiGpModuleGpo>().respawnPoints.Unregister(this);
		}
	}

	public void PlayRespawnEffect() {
		var aspectAction = GetComponent<ZGDfiAspectAction>();
		if (aspectAction != null) {
			aspectAction.BeginActionSync("respawn");
		}
		eventPlayEffect();
	}
}
