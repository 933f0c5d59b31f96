/*
 * Runs the dash attack as a two-state mode that can start only while the dash mode is in its Move
 * state. Activation switches to Active, which reports the attack as DashAttack, raises the
 * dash-attack event, uses the attack-prep order and plays the dash attack action. When that action
 * ends, the mode asks the strategy to deactivate it, and leaving Active ends the prep order.
 */
using System;

public class ZGDfiActorModeMasterAttackDash : ZGDfiActorModeMaster<ZGDfiActorModeMasterAttackDash.StateType>
{
#region Types
    public enum StateType
    {
        Inactive,
        Active
    }

    private class AttackDashState :
        ModeState<ZGDfiActorModeMasterAttackDash>
    {
        public AttackDashState(StateType type, ZGDfiActorModeMasterAttackDash owner) :
            base(type, owner)
        {

        }

        /// <summary>
        /// Only Inactive and Active have cases; any other value would produce a null state.
        /// </summary>
        public static ModeState<ZGDfiActorModeMasterAttackDash> CreateState(StateType type, ZGDfiActorModeMasterAttackDash owner)
        {
            ModeState<ZGDfiActorModeMasterAttackDash> ret = null;

            switch (type)
            {
                case StateType.Inactive:
                    ret = new AttackDashState(type, owner);
                    break;

                case StateType.Active:
                    ret = new StateActive(type, owner, "attack_dash");
                    break;
            }

            return ret;
        }

        public override string ToString()
        {
            string str =
                this.GetType().ToString() +
                "(" +
                type.ToString() +
                ")";

            return str;
        }
    }

    private class StateActive :
        StatePlayAction<ZGDfiActorModeMasterAttackDash>
    {
        public StateActive(StateType type, ZGDfiActorModeMasterAttackDash owner, string actionName) :
            base(type, owner, actionName)
        {

        }

        protected override void DoBegin()
        {
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDashAttack.Invoke(owner.actor);

            // The order is kept in a field so that DoEnd ends the same order that was used here.
            _orderAttackPrep = orderPool.orderAttackPrep;
            _orderAttackPrep.Use();
        }

        protected override void DoEnd()
        {
            _orderAttackPrep.TryEnd();
            _orderAttackPrep = null;
        }

        protected override void DoUpdatePostActionEnd()
        {
            // The mode ends only when the action does; this state has no early exit.
            owner.strategy.DeactivateMode(owner);
        }

        ZGDfiOrder _orderAttackPrep;
    }
#endregion

#region Main
    public ZGDfiActorModeMasterAttackDash(
        ZGDfiActorStrategyMaster.ModeType type, int priority,
        ZGDfiActorStrategyMaster strategy) :
        base(type, priority, strategy)
    {
        foreach (StateType stateType in Enum.GetValues(typeof(StateType)))
        {
            ModeState<ZGDfiActorModeMasterAttackDash> newState = AttackDashState.CreateState(stateType, this);
            AddState(newState);
        }

        SetupInitialState(StateType.Inactive);
    }

    public override void SwitchToState(StateType stateType)
    {
        base.SwitchToState(stateType);

        switch (stateType)
        {
            case StateType.Active:
                // Reports the fixed text DashAttack rather than the state name.
                ZGDfiEventDispatcher.sharedInstance.eventActorUseAttack.Invoke(actor, "DashAttack");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Three conditions must all hold: the mask allows a dash attack, a usable attack-prep order
    /// exists, and the strategy's active mode is the dash mode in its Move state. During Recover,
    /// or with no active mode, the result is false.
    /// </summary>
    public override bool isWaitingForActivation
    {
        get
        {
            bool isWaiting = false;
            if (actor.movementMask.couldDashAttack)
            {
                bool hasOrder = orderPool.orderAttackPrep != null && orderPool.orderAttackPrep.couldBeUsed == true;
                if (hasOrder)
                {
                    bool isDashing = (strategy.activeMode != null) && (strategy.activeMode.type == ZGDfiActorStrategyMaster.ModeType.Dash);
                    if (isDashing)
                    {
                        // The cast comes after the ModeType.Dash check, so the state test runs
                        // only when the dash mode is active.
                        var dashMode = strategy.activeMode as ZGDfiActorModeMasterDash;
                        if (dashMode.curStateType == ZGDfiActorModeMasterDash.StateType.Move)
                        {
                            isWaiting = true;
                        }
                    }
                }
            }

            return isWaiting;
        }
    }

    protected override void DoActivate()
    {
        SwitchToState(StateType.Active);
    }

    protected override void DoDeactivate()
    {
        // Guarded so that a repeated deactivation does not re-enter Inactive.
        if (curStateType != StateType.Inactive)
        {
            SwitchToState(StateType.Inactive);
        }
    }

    protected override void DoActiveUpdate()
    {
        curState.Update();
    }
#endregion
}
