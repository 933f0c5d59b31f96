using UnityEngine;

/// <summary>
/// The actor's trigger for the arena's death zones (the layers decide what it meets): entering one
/// sends OnEnterDeathTrigger to the root, where the actor raises its death-trigger event.
/// </summary>
[RequireComponent(typeof(Rigidbody), typeof(Collider))]
internal class ZGDfiActorDeathTrigger : MonoBehaviour {

	private void OnTriggerEnter(Collider collider) {
		transform.root.SendMessage("OnEnterDeathTrigger", SendMessageOptions.DontRequireReceiver);
	}
}
