/*
 * On every physics step of a trigger overlap, sends OnRubbing with the other GameObject to this
 * root object.
 */
using UnityEngine;

//
// 当碰撞器触碰到其他碰撞器时，向根物体发送 OnRubbing 消息
//~2014.12.17
//
[RequireComponent(typeof(Rigidbody), typeof(Collider))]
class ZGDfiActorRubTrigger : MonoBehaviour {

    void OnTriggerStay(Collider collider) {
        transform.root.SendMessage("OnRubbing", collider.gameObject, SendMessageOptions.DontRequireReceiver);
    }

}
