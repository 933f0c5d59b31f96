using UnityEngine;

/// <summary>
/// A place where an actor enters the match (scene object). It registers itself with the gameplay
/// controller's object registry, as actors do.
/// </summary>
public class ZGDfiSpawnPoint : MonoBehaviour {

	private void Start() {
		ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleGpo>().spawnPoints.Register(this);
	}

	private void OnDestroy() {
		var gpController = ZGDfiGpController.TryFind();
		if (gpController != null) {
			gpController.TryGetModule<ZGDfiGpModuleGpo>().spawnPoints.Unregister(this);
		}
	}
}
