/*
 * Pushes another actor's root object away from this actor along x at the constant speed
 * ZConst.actorRubVelocityAbs, each time an OnRubbing message arrives, such as those
 * ZGDfiActorRubTrigger sends.
 */
using UnityEngine;


/// <summary>
/// 他のアクターと衝突するとき、相手を押し出す。
/// 20140428
/// </summary>
[RequireComponent(typeof(ZGDfiActor))]
public class ZGDfiActorAspectRub : MonoBehaviour {

    private ZGDfiActor _actor;          // 自己の ZGDfiActor

    void Start() {
        _actor = GetComponent<ZGDfiActor>();
    }

    void OnRubbing(GameObject goOther) {
        // Mathf.Sign returns 1 for 0, so another actor at exactly the same x is pushed toward +x.
        // Multiplying by Time.deltaTime keeps the push rate independent of the frame rate.
        var sign = Mathf.Sign(goOther.transform.root.position.x - _actor.transform.position.x);
        var vx = sign * TalmeTro.ZConst.actorRubVelocityAbs;
        var dX = vx * Time.deltaTime;

		goOther.transform.root.position += new Vector3(dX, 0f);
    }
}
