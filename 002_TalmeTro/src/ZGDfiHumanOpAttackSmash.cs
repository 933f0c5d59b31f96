/// <summary>
/// Turns a long hold of the attack button into a smash. When the pool's AttackPrep order is Used,
/// it is tracked. If it is still Used past ZConst.orderTapMaxDuration after its last state change,
/// one AttackSmash order is produced and added to the pool. When the prep leaves Used, the smash is
/// ended if it can be, and the op returns to Idle for the next press.
/// </summary>
internal class ZGDfiHumanOpAttackSmash : ZGDfiHumanOp {
    private ZGDfiHumanOpAttackSmash.State _state;
    private ZGDfiOrder _orderAttackPrep;
    private ZGDfiOrder _orderProduced;
    public ZGDfiHumanOpAttackSmash(ZGDfiHumanOp.IOpDelegate opDelegate) : base(opDelegate) {
    }
    public override void Update() {
        switch (_state) {
        case State.Idle:
            if (orderPool.orderAttackPrep != null && orderPool.orderAttackPrep.state == ZGDfiOrder.State.Used) {
                _orderAttackPrep = orderPool.orderAttackPrep;
                _state = State.PreDetect;
            }
            break;
        
        case State.PreDetect:
            // A prep order that leaves Used before the tap limit sends the state back to Idle.
            if (_orderAttackPrep.state != ZGDfiOrder.State.Used) {
                _orderAttackPrep = null;
                _state = State.Idle;
            } else {
                // With timeStateChange 10.0 and time 10.4, dt is 0.4; a smash follows only if the
                // tap limit is below that.
                float dt = UnityEngine.Time.time - _orderAttackPrep.timeStateChange;
                if (dt > TalmeTro.ZConst.orderTapMaxDuration) {
                    _orderProduced = new ZGDfiOrder(ZGDfiOrder.Type.AttackSmash, null);
                    opDelegate.OnOrderProduce(_orderProduced);
                    orderPool.TakeNewOrder(_orderProduced);
                    _state = State.PostDetect;
                }
            }
            break;

        case State.PostDetect:
            if (_orderAttackPrep.state != ZGDfiOrder.State.Used) {
                // The smash is ended only when couldBeEnded allows it; either way the op stops
                // tracking it.
                if (_orderProduced.couldBeEnded) {
                    opDelegate.OnOrderEnd(_orderProduced);
                    _orderProduced.End();
                }
                _orderProduced = null;
                _orderAttackPrep = null;
                _state = State.Idle;
            }
            break;
        }
    }
    private enum State {
        Idle = 0,
        PreDetect = 1,
        PostDetect = 2,
    }
}
