/*
 * Runs the dash as a mode that spends rage, sets the actor's direction from the dash order and
 * plays the dash action. Activation needs a usable scheduled Dash order, enough rage, and either
 * ground contact or a new flight since the last activation. DoActivate records the flight time,
 * reduces rage by dashCost and enters Move. When Move's action ends, it goes to Recover only if
 * the actor is landed with no move order; otherwise the mode deactivates. Recover ends as soon as
 * horizontal velocity is zero or a move or jump order appears.
 */
using System;

using UnityEngine;

public class ZGDfiActorModeMasterDash :
    ZGDfiActorModeMaster<ZGDfiActorModeMasterDash.StateType>
{
#region Types
    public enum StateType
    {
        Inactive,
        Move,
        Recover
    }

    private class DashState :
        ModeState<ZGDfiActorModeMasterDash>
    {
        public DashState(StateType type, ZGDfiActorModeMasterDash owner) :
            base(type, owner)
        {

        }

        /// <summary>
        /// Any StateType without a case here would yield a null state.
        /// </summary>
        public static ModeState<ZGDfiActorModeMasterDash> CreateState(StateType type, ZGDfiActorModeMasterDash owner)
        {
            ModeState<ZGDfiActorModeMasterDash> ret = null;

            switch (type)
            {
                case StateType.Inactive:
                    ret = new DashState(type, owner);
                    break;

                case StateType.Recover:
                    ret = new StateRecover(type, owner, "dash_recover");
                    break;

                case StateType.Move:
                    ret = new StateMove(type, owner, "dash_move");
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

    private class StateMove :
        StatePlayAction<ZGDfiActorModeMasterDash>
    {
        public StateMove(StateType type, ZGDfiActorModeMasterDash owner, string actionName) :
            base(type, owner, actionName)
        {

        }

        protected override void DoBegin()
        {
            // Takes the scheduled order that isWaitingForActivation checked as a Dash order, uses
            // it up, and reads the horizontal direction from its dash context.
            var orderDash = orderPool.scheduledOrder;
            orderDash.Use();

            strategy.actor.direction = orderDash.contextAsDash.dirHoriz;

            ZGDfiEventDispatcher.sharedInstance.eventActorDash.Invoke(owner.actor);
        }

        protected override void DoUpdatePostActionEnd()
        {
            // Recovery plays only on the ground with no move order pending. In the air, or when a
            // move is already requested, the mode ends straight away.
            bool hasMoveOrder = owner.orderPool.orderMove != null;
            bool isLanded = owner.strategy.actor.isLanded == true;
            if (isLanded && !hasMoveOrder)
            {
                owner.SwitchToState(StateType.Recover);
            }
            else
            {
                owner.strategy.DeactivateMode(owner);
            }
        }
    }

    private class StateRecover :
        StatePlayAction<ZGDfiActorModeMasterDash>
    {
        public StateRecover(StateType type, ZGDfiActorModeMasterDash owner, string actionName) :
            base(type, owner, actionName)
        {
        }

        protected override void DoUpdate()
        {
            bool hasMoveOrder = !(orderPool.orderMove == null);
            // Compared exactly with 0, so recovery ends on velocity only when horizontal velocity
            // is exactly zero, not merely small.
            bool hasNoVelocity = strategy.actor.curVelocityX == 0f;
            bool hasJumpOrder =
                orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpUp) ||
                orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpDown);

            if (hasNoVelocity || hasMoveOrder || hasJumpOrder)
            {
                DeactivateOwner();
            }
        }

        /// <summary>
        /// Does nothing when the action ends, so leaving Recover depends on the checks in DoUpdate.
        /// </summary>
        protected override void DoUpdatePostActionEnd()
        {
        }
    }
#endregion

#region Main
    public ZGDfiActorModeMasterDash(
        ZGDfiActorStrategyMaster.ModeType type, int priority,
        ZGDfiActorStrategyMaster strategy) :
        base(type, priority, strategy)
    {
        foreach (StateType stateType in Enum.GetValues(typeof(StateType)))
        {
            ModeState<ZGDfiActorModeMasterDash> newState = DashState.CreateState(stateType, this);
            AddState(newState);
        }

        SetupInitialState(StateType.Inactive);
    }

    public override bool isWaitingForActivation
    {
        get
        {
            bool isWaiting = false;
            if (actor.movementMask.couldDash)
            {
                bool hasOrder = orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.Dash) && orderPool.scheduledOrder.couldBeUsed == true;
                if (hasOrder)
                {
                    // Rage exactly equal to dashCost is enough.
                    bool hasEnoughRage = strategy.actor.aspectRage.rageCount >= strategy.actor.dashCost;
                    if (hasEnoughRage)
                    {
                        // Allows one air dash per flight. An activation in the air at
                        // lastFlightTime 5.0 stores 5.0, so another air dash waits until
                        // lastFlightTime exceeds 5.0. On the ground the flight check is skipped.
                        bool isInAir = (strategy.actor.isLanded == false) && (strategy.actor.aspectEnviron.lastFlightTime > _lastActivationFlightTime);
                        bool isLanded = (strategy.actor.isLanded == true);

                        isWaiting = isLanded || isInAir;
                    }
                }
            }

            return isWaiting;
        }
    }

    protected override void DoActivate()
    {
        // Stored for the air-dash check in isWaitingForActivation.
        _lastActivationFlightTime = strategy.actor.aspectEnviron.lastFlightTime;

        strategy.actor.aspectRage.ReduceRage(strategy.actor.dashCost);

        SwitchToState(StateType.Move);
    }

    protected override void DoDeactivate()
    {
        if (curStateType != StateType.Inactive)
        {
            SwitchToState(StateType.Inactive);
        }
    }

    protected override void DoActiveUpdate()
    {
        curState.Update();
    }

    /// <summary>
    /// Read-only view of the flight time recorded at the last activation.
    /// </summary>
    public float lastActivationFlightTime
    {
        get { return _lastActivationFlightTime; }
    }

    private float _lastActivationFlightTime;
#endregion
}
