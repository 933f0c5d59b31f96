/// <summary>
/// Watches the attack-prep order and produces a simple attack order when the prep order ends
/// within the tap limit, whether the attack mode used it (a first tap) or not (a tap during a
/// combo hit); a longer hold is left to ZGDfiHumanOpAttackSmash. The order goes to the scheduled
/// slot and lives orderScheduledLiveTime unless used.
/// </summary>
internal class ZGDfiHumanOpAttackSimple : ZGDfiHumanOp {
	private ZGDfiHumanOpAttackSimple.State _state;
	private ZGDfiOrder _orderAttackPrep;
	public ZGDfiHumanOpAttackSimple(ZGDfiHumanOp.IOpDelegate opDelegate) : base(opDelegate) {
	}
	public override void Update() {
		switch (_state) {
		case State.Idle:
			if (orderPool.orderAttackPrep != null && (orderPool.orderAttackPrep.isUsed || orderPool.orderAttackPrep.isWaiting)) {
				_orderAttackPrep = orderPool.orderAttackPrep;
				_state = State.Detect;
			}
			break;

		case State.Detect:
			// Timed like the smash op, from the prep order's last state change.
			float dt = UnityEngine.Time.time - _orderAttackPrep.timeStateChange;
			if (!_orderAttackPrep.isUsed && !_orderAttackPrep.isWaiting) {
				if (dt <= TalmeTro.ZConst.orderTapMaxDuration) {
					var orderProduced = new ZGDfiOrder(ZGDfiOrder.Type.AttackSimple, null);
					orderProduced.restTimeToLive = TalmeTro.ZConst.orderScheduledLiveTime;
					opDelegate.OnOrderProduce(orderProduced);
					orderPool.TakeNewOrder(orderProduced);
				}
				_orderAttackPrep = null;
				_state = State.Idle;
			}
			break;
		}
	}
	private enum State {
		Idle = 0,
		Detect = 1,
	}
}
