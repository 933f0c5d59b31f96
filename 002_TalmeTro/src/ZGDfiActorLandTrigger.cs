using UnityEngine;

/// <summary>
/// 캐릭터의 안착 조건 관련 클래스.
/// </summary>
[RequireComponent (typeof(Rigidbody), typeof(Collider))]
internal class ZGDfiActorLandTrigger : MonoBehaviour {
	/// <summary>
	/// 특정 조건 성립 시 전달받은 개체에게 액터 랜딩 이벤트가 발생하였음을 명시.
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerEnter(Collider collider) {
		// The message goes to the root object so the handler can live on the actor above this
		// trigger. DontRequireReceiver avoids an error when nothing handles it.
		transform.root.SendMessage("OnLandBegin", collider.gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// 특정 조건 유지 시 전달받은 개체에게 액터 랜딩 이벤트가 지속되는 중임을 명시.
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerStay(Collider collider) {
		transform.root.SendMessage("OnLandStay", collider.gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// 특정 조건 성립 중지 시 전달받은 개체에게 액터 랜딩 이벤트가 발생이 중지되었음을 명시.
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerExit(Collider collider) {
		transform.root.SendMessage("OnLandEnd", collider.gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
