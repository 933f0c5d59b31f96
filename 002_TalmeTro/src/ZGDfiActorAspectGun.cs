using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The actor's bullets, by id, so a bullet fired on one device can be made and destroyed under the
/// same id on the others.
/// </summary>
[RequireComponent(typeof(ZGDfiActor))]
public class ZGDfiActorAspectGun : MonoBehaviour {

	private IDictionary<int, ZGDfiImpactShell> _bullets = new Dictionary<int, ZGDfiImpactShell>();

	/// <summary>
	/// The bullet, its shell prefab, the prefab of the impact it carries, and its id.
	/// </summary>
	public event Action<ZGDfiImpactShell, ZGDfiImpactShell, ZGDfiImpact, int> eventBulletCreated = delegate {};

	/// <summary>
	/// The bullet, its id, and whether it was killed (exploded) rather than only destroyed.
	/// </summary>
	public event Action<ZGDfiImpactShell, int, bool> eventBulletDestroyed = delegate {};

	public ZGDfiImpactShell CreateBulletWithId(ZGDfiImpactShell prefabShell, ZGDfiImpact prefabToAttach, Vector3 position, Vector3 velocity, int id) {
		var shell = (ZGDfiImpactShell)Instantiate(prefabShell, position, Quaternion.identity);
		shell.ownerActor = GetComponent<ZGDfiActor>();
		shell.innerImpact = prefabToAttach.SmartClone();
		shell.innerImpact.ownerActor = shell.ownerActor;
		shell.innerImpact.transform.parent = shell.transform;

		_bullets[id] = shell;
		var isKilled = false;
		shell.eventImpactKilled += x => isKilled = true;
		shell.eventImpactDestroyed += x => {
			_bullets.Remove(id);
			eventBulletDestroyed(x, id, isKilled);
		};

		shell.Emit(velocity);
		eventBulletCreated(shell, prefabShell, prefabToAttach, id);
		return shell;
	}

	public void DestroyBullet(int id, bool isKill) {
		ZGDfiImpactShell shell;
		if (_bullets.TryGetValue(id, out shell)) {
			if (isKill) {
				shell.TryKill();
			} else {
				Destroy(shell.gameObject);
			}
		}
	}
}
