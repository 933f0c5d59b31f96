/*
 * Runs an actor's attack mode as a state machine with one state object per StateType value, driven
 * each active frame through the current state. Activation picks a land or air prep state from the
 * actor's landed flag and movement mask. The prep state holds the attack-prep order, latches the
 * next requested attack from the order pool, and then branches to an ultimate, a smash charge, a
 * combo or an air hit. A smash charge attaches a strength mutator scaled by hold time, and the
 * combo states share the owner's curComboHitIndex. The final states deactivate the mode, which
 * returns it to Inactive and resets the index.
 */
using System;
using System.Linq;

public class ZGDfiActorModeMasterAttack : ZGDfiActorModeMaster<ZGDfiActorModeMasterAttack.StateType>
{
#region Types
    /// <summary>
    /// Each value gets exactly one state object, created in the constructor through CreateState.
    /// The Land values form one chain starting at LandPrep and the Air values another starting at
    /// AirPrep.
    /// </summary>
    public enum StateType
    {
        Inactive,
        LandPrep,
        LandComboHit,
        LandComboRecover,
        LandSmashCharge,
        LandSmashHit,
        LandUltimate,
        AirPrep,
        AirSimple,
        AirSmashCharge,
        AirSmashHit,
        AirUltimate,
    }

    /// <summary>
    /// Base for every state here, and the plain state used for Inactive.
    /// </summary>
    private class AttackState :
        ModeState<ZGDfiActorModeMasterAttack>
    {
        /// <summary>
        /// Maps each StateType to its concrete state class and action name. A StateType value
        /// without a case here would reach AddState in the constructor as null.
        /// </summary>
        public static ModeState<ZGDfiActorModeMasterAttack> CreateState(StateType type, ZGDfiActorModeMasterAttack owner)
        {
            ModeState<ZGDfiActorModeMasterAttack> ret = null;

            switch (type)
            {
                case StateType.Inactive:
                    ret = new AttackState(type, owner);
                    break;

                case StateType.LandPrep:
                    ret = new StateLandPrep(type, owner, "attack_land_combo_1_prep");
                    break;

                case StateType.LandComboHit:
                    // The {0} placeholder is filled with the combo index, so hit 2 plays
                    // attack_land_combo_2_hit. LandComboRecover is where the combo goes once no
                    // further hit is buffered.
                    ret = new StateComboHit(type, owner, "attack_land_combo_{0}_hit", StateType.LandComboRecover);
                    break;

                case StateType.LandComboRecover:
                    ret = new StateComboRecover(type, owner, "attack_land_combo_{0}_recover");
                    break;

                case StateType.LandSmashCharge:
                    // Land and air smash charges share one class. They differ only in the charge
                    // action and in the hit state they hand over to.
                    ret = new StateCharge(
                        type, owner, "attack_land_smash_charge", "smash_full_charge",
                        StateType.LandSmashHit, "smash_charge_strength_up");
                    break;

                case StateType.LandSmashHit:
                    ret = new StateLandSmash(type, owner, "attack_land_smash_hit");
                    break;

                case StateType.LandUltimate:
                    ret = new StateUltimate(type, owner, "attack_land_ultimate");
                    break;

                case StateType.AirPrep:
                    ret = new StateAirPrep(type, owner, "attack_air_simple_prep");
                    break;

                case StateType.AirSimple:
                    ret = new StateAirSimple(type, owner, "attack_air_simple_hit");
                    break;

                case StateType.AirSmashCharge:
                    ret = new StateCharge(
                        type, owner, "attack_air_smash_charge", "smash_full_charge",
                        StateType.AirSmashHit, "smash_charge_strength_up");
                    break;

                case StateType.AirSmashHit:
                    ret = new StateAirSmash(type, owner, "attack_air_smash_hit");
                    break;

                case StateType.AirUltimate:
                    ret = new StateUltimate(type, owner, "attack_air_ultimate");
                    break;
            }

            return ret;
        }

        protected AttackState(StateType type, ZGDfiActorModeMasterAttack owner) :
            base(type, owner)
        {
        }

        /// <summary>
        /// Prints the runtime class followed by the state value in parentheses, such as (LandPrep).
        /// </summary>
        public override string ToString()
        {
            string str =
                this.GetType().ToString() +
                "(" +
                type.ToString() +
                ")";

            return str;
        }

        string _actionName;
        ZGDfiAction _curAction;
    }

    /// <summary>
    /// Shared part of LandPrep and AirPrep. It keeps the attack-prep order for as long as the state
    /// is current, and it holds the latched next attack, which subclasses fill in from DoUpdate.
    /// </summary>
    private class StatePrep :
        StatePlayAction<ZGDfiActorModeMasterAttack>
    {
        public StatePrep(StateType type, ZGDfiActorModeMasterAttack owner, string actionName) :
            base(type, owner, actionName)
        {
        }

        protected override void DoBegin()
        {
            // The order is kept in a field so that DoEnd ends the same order that was used here.
            _orderAttackPrep = orderPool.orderAttackPrep;
            _orderAttackPrep.Use();
        }

        protected override void DoEnd()
        {
            // Resetting nextOrderType matters because the state object is reused on every
            // activation. A stale value would skip the order check the next time.
            _orderAttackPrep.TryEnd();
            _orderAttackPrep = null;
            _nextOrderType = null;
        }

        protected Nullable<ZGDfiOrder.Type> nextOrderType
        {
            get { return _nextOrderType; }
            set { _nextOrderType = value; }
        }

        protected ZGDfiOrder orderAttackPrep
        {
            get { return _orderAttackPrep; }
        }

        /// <summary>
        /// Keeps the branch logic running after the prep action ends, so a latched attack or an
        /// ended prep order still moves the state on.
        /// </summary>
        protected override void DoUpdatePostActionEnd()
        {
            DoUpdate();
        }

        ZGDfiOrder _orderAttackPrep;
        Nullable<ZGDfiOrder.Type> _nextOrderType;
    }

    private class StateLandPrep :
        StatePrep
    {
        public StateLandPrep(StateType type, ZGDfiActorModeMasterAttack owner, string actionName) :
            base(type, owner, actionName)
        {

        }

        /// <summary>
        /// Works in two steps. First it latches at most one next attack, and only while
        /// nextOrderType is null; then, once curAction is no longer begun, it acts on it. A usable
        /// smash order becomes AttackSmash only if the mask allows a land smash and otherwise falls
        /// back to AttackSimple. A scheduled simple order is consumed with Use() at latch time.
        /// </summary>
        protected override void DoUpdate()
        {
            bool isNextSmash;
            bool isNextSimple;

            if (nextOrderType == null)
            {
                if (orderPool.orderAttackSmash != null && orderPool.orderAttackSmash.couldBeUsed)
                {
                    if (owner.actor.movementMask.couldAttackSmashLand)
                    {
                        nextOrderType = ZGDfiOrder.Type.AttackSmash;
                    }
                    else
                    {
                        nextOrderType = ZGDfiOrder.Type.AttackSimple;
                    }
                }
                else if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.AttackSimple) && orderPool.scheduledOrder.couldBeUsed)
                {
                    orderPool.scheduledOrder.Use();
                    nextOrderType = ZGDfiOrder.Type.AttackSimple;
                }
            }

            // With no latched attack, the mode deactivates only once the prep order itself has
            // ended; until then the state keeps waiting.
            if (!curAction.isBegun)
            {
                isNextSmash = nextOrderType == ZGDfiOrder.Type.AttackSmash;
                isNextSimple = (nextOrderType == ZGDfiOrder.Type.AttackSimple);

                if (isNextSmash)
                {
                    // The ultimate replaces the smash only when the actor is enraged and the mask
                    // allows a land ultimate. UseEnrage is called only on this branch, before the
                    // switch.
                    var should = strategy.actor.aspectRage.isEnrage && owner.actor.movementMask.couldAttackUltimateLand == true;
                    if (should)
                    {
                        strategy.actor.aspectRage.UseEnrage();
                        owner.SwitchToState(StateType.LandUltimate);
                    }
                    else
                    {
                        owner.SwitchToState(StateType.LandSmashCharge);
                    }
                }
                else if (isNextSimple)
                {
                    owner.SwitchToState(StateType.LandComboHit);
                }
                else if (orderAttackPrep.isEnded)
                {
                    DeactivateOwner();
                }
            }
        }
    }

    private class StateAirPrep :
        StatePrep
    {
        public StateAirPrep(StateType type, ZGDfiActorModeMasterAttack owner, string actionName) :
            base(type, owner, actionName)
        {

        }

        /// <summary>
        /// Same latching as the land prep, but gated by the air smash mask flag. It has one extra
        /// rule: a smash request within the same flight as the last charged air smash becomes a
        /// simple air hit.
        /// </summary>
        protected override void DoUpdate()
        {
            bool isNextSmash;
            bool isNextSimple;
            bool isContinuousSmash;

            if (nextOrderType == null)
            {
                if (orderPool.orderAttackSmash != null && orderPool.orderAttackSmash.couldBeUsed)
                {
                    if (owner.actor.movementMask.couldAttackSmashAir)
                    {
                        nextOrderType = ZGDfiOrder.Type.AttackSmash;
                    }
                    else
                    {
                        nextOrderType = ZGDfiOrder.Type.AttackSimple;
                    }
                }
                else if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.AttackSimple) && orderPool.scheduledOrder.couldBeUsed)
                {
                    orderPool.scheduledOrder.Use();
                    nextOrderType = ZGDfiOrder.Type.AttackSimple;
                }
            }

            if (!curAction.isBegun)
            {
                // Flight times are compared exactly. After a charged smash recorded at
                // lastFlightTime 3.2, a second smash request while lastFlightTime is still 3.2
                // sets isContinuousSmash and goes to AirSimple.
                isContinuousSmash =
                    _flightTimeOnPrevSmash == strategy.actor.aspectEnviron.lastFlightTime;

                isNextSmash = 
                    (nextOrderType == ZGDfiOrder.Type.AttackSmash) &&
                    (isContinuousSmash == false);

                isNextSimple = 
                    (nextOrderType == ZGDfiOrder.Type.AttackSimple) ||
                    ((nextOrderType == ZGDfiOrder.Type.AttackSmash) && (isContinuousSmash == true));

                if (isNextSmash)
                {
                    // This air check uses the air ultimate mask flag, so air ultimates follow the
                    // air rule.
                    var should = strategy.actor.aspectRage.isEnrage && owner.actor.movementMask.couldAttackUltimateAir == true;
                    if (should)
                    {
                        strategy.actor.aspectRage.UseEnrage();
                        owner.SwitchToState(StateType.AirUltimate);
                    }
                    else
                    {
                        // Recorded only on the charge branch. An air ultimate leaves the recorded
                        // time unchanged, so it does not block a later smash in the same flight.
                        _flightTimeOnPrevSmash = strategy.actor.aspectEnviron.lastFlightTime;
                        owner.SwitchToState(StateType.AirSmashCharge);
                    }
                }
                else if (isNextSimple)
                {
                    owner.SwitchToState(StateType.AirSimple);
                }
                else if (orderAttackPrep.isEnded)
                {
                    DeactivateOwner();
                }
            }
        }

        /// <summary>
        /// Lives on the state object, which is created once in the constructor. It therefore
        /// survives deactivation and is compared across activations; it starts at -1.
        /// </summary>
        private float _flightTimeOnPrevSmash = -1f;
    }

    /// <summary>
    /// Plays the charge action until the pool no longer holds an attack-prep order or the maximum
    /// duration passes. It then attaches a strength mutator and hands over to the configured hit
    /// state.
    /// </summary>
    private class StateCharge :
        StatePlayAction<ZGDfiActorModeMasterAttack>
    {
        public StateCharge(
            StateType type, ZGDfiActorModeMasterAttack owner,
            string actionName,
            string fullChargeAction,
            StateType stNext,
            string impactPathStrengthUp) :
            base(type, owner, actionName)
        {
            _fullChargeAction = fullChargeAction;
            _stNext = stNext;

            // Looked up once, at construction, by path, and afterwards used only as the source for
            // SmartClone.
            _impactStrengthUp = strategy.actor.aspectImpact.GetActionImpactByPath<ZGDfiImpactMutator>(impactPathStrengthUp);
        }

        protected override void DoBegin()
        {
            // Reset on each entry because the same state object serves every charge.
            _dtPassed = 0f;
        }

        protected override void DoUpdate()
        {
            _dtPassed += UnityEngine.Time.deltaTime;

            bool doesFinish = _dtPassed >= _chargeMaxDuration;

            if (doesFinish)
            {
                // Starts the full-charge action without waiting; the switch to the hit state below
                // happens in this same frame.
                actor.aspectAction.BeginActionAsync(_fullChargeAction);
            }

            // A null attack-prep order in the pool ends the charge early, with a partial factor.
            bool shouldFinish = (orderPool.orderAttackPrep == null) || doesFinish;
            if (shouldFinish)
            {
                float chargeDuration = UnityEngine.Mathf.Min(_dtPassed, _chargeMaxDuration);
                // The factor grows linearly with hold time and is capped at _chargeMaxFactor. For
                // example, 0.8 s gives 50 × 0.8 / 1.6 = 25, while 2.0 s is clamped to 1.6 s and
                // gives 50.
                float factor = _chargeMaxFactor * (chargeDuration/_chargeMaxDuration);

                // The Factor modifier is added to the SmartClone result rather than to
                // _impactStrengthUp. That result is then attached to the actor's impact aspect
                // with AttachWithOwnage.
                ZGDfiImpactMutator mut = _impactStrengthUp.SmartClone() as ZGDfiImpactMutator;

                var statFactor = mut.GetStat("Factor");
                statFactor.AddModifier(new JalriNor.Model.ZSmartFloatAdd(factor));
                mut.AttachWithOwnage(actor.aspectImpact);

                owner.SwitchToState(_stNext);
            }
        }

        const float _chargeMaxFactor = 50f;
        const float _chargeMaxDuration = 1.6f;

        StateType _stNext;
        string _fullChargeAction;
        ZGDfiImpactMutator _impactStrengthUp;
        float _dtPassed;
    }

    /// <summary>
    /// Raises the smash event on entry and deactivates the mode once the action ends.
    /// </summary>
    private class StateLandSmash :
        StatePlayAction<ZGDfiActorModeMasterAttack>
    {
        public StateLandSmash(StateType type, ZGDfiActorModeMasterAttack owner, string actionName) :
            base(type, owner, actionName)
        {
        }

        protected override void DoBegin()
        {
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSmash.Invoke(actor);
        }

        protected override void DoUpdatePostActionEnd()
        {
            DeactivateOwner();
        }
    }

    /// <summary>
    /// Base for both air hits. Each ends when its action finishes or as soon as the actor lands,
    /// whichever comes first.
    /// </summary>
    private class StateAirHit :
        StatePlayAction<ZGDfiActorModeMasterAttack>
    {
        public StateAirHit(StateType type, ZGDfiActorModeMasterAttack owner, string actionName) :
            base(type, owner, actionName)
        {
        }

        protected override void DoUpdate()
        {
            if (strategy.actor.isLanded)
            {
                DeactivateOwner();
            }
        }

        protected override void DoUpdatePostActionEnd()
        {
            DeactivateOwner();
        }
    }

    private class StateAirSimple :
        StateAirHit
    {
        public StateAirSimple(StateType type, ZGDfiActorModeMasterAttack owner, string actionName) :
            base(type, owner, actionName)
        {

        }

        protected override void DoBegin()
        {
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSimple.Invoke(actor);
        }
    }

    private class StateAirSmash :
        StateAirHit
    {
        public StateAirSmash(StateType type, ZGDfiActorModeMasterAttack owner, string actionName) :
            base(type, owner, actionName)
        {

        }

        protected override void DoBegin()
        {
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSmash.Invoke(actor);
        }
    }

    /// <summary>
    /// Plays a whole chain of combo hits inside one state by restarting the action with the next
    /// index, rather than switching states per hit.
    /// </summary>
    private class StateComboHit :
        StatePlayAction<ZGDfiActorModeMasterAttack>
    {
        public StateComboHit(StateType type, ZGDfiActorModeMasterAttack owner, string strActionFormat, StateType stRecover) :
            base(type, owner, null)
        {
            _strActionFormat = strActionFormat;
            _stRecover = stRecover;
        }

        public override void Begin()
        {
            _shouldNextHit = false;
            // Entering the state always restarts the combo at hit 1. The name must be set before
            // base.Begin, for example attack_land_combo_1_hit.
            owner.curComboHitIndex = 1;
            actionName = String.Format(_strActionFormat, owner.curComboHitIndex);

            base.Begin();
        }

        protected override void DoBegin()
        {
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSimple.Invoke(actor);
        }

        protected override void DoUpdate()
        {
            // At most one follow-up is buffered per hit. With comboHitCount 3, orders are accepted
            // during hits 1 and 2; during hit 3 canHit is false, so further orders stay in the
            // pool.
            bool canHit = (owner.curComboHitIndex < strategy.actor.comboHitCount);
            bool shouldNextHit = (canHit) && (_shouldNextHit == false) && (owner.actor.movementMask.couldAttackComboLand == true);
            if (shouldNextHit)
            {
                // Use() consumes the scheduled order at buffer time, and _shouldNextHit stops any
                // further order from being taken until this hit ends.
                if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.AttackSimple) && orderPool.scheduledOrder.couldBeUsed)
                {
                    orderPool.scheduledOrder.Use();
                    _shouldNextHit = true;
                }
            }
        }

        protected override void DoUpdatePostActionEnd()
        {
            // A buffered hit advances the index and starts the next action synchronously in this
            // same state, raising the combo event. Without a buffered hit, the combo moves on to
            // the recover state.
            if (_shouldNextHit)
            {
                _shouldNextHit = false;
                owner.curComboHitIndex++;

                actionName = String.Format(_strActionFormat, owner.curComboHitIndex);
                curAction = actor.aspectAction.BeginActionSync(actionName);

                JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackCombo.Invoke(actor);
            }
            else
            {
                // Recover reads owner.curComboHitIndex, so it plays the recovery that matches the
                // last hit.
                owner.SwitchToState(_stRecover);
            }
        }

        private string _strActionFormat;
        private ZGDfiActorModeMasterAttack.StateType _stRecover;
        private bool _shouldNextHit;
    }

    private class StateComboRecover :
        StatePlayAction<ZGDfiActorModeMasterAttack>
    {
        public StateComboRecover(StateType type, ZGDfiActorModeMasterAttack owner, string strActionFormat) :
            base(type, owner, null)
        {
            _strActionFormat = strActionFormat;
        }

        /// <summary>
        /// Formats the name with the index left by StateComboHit, so after hit 2 it plays
        /// attack_land_combo_2_recover.
        /// </summary>
        public override void Begin()
        {
            actionName = String.Format(_strActionFormat, owner.curComboHitIndex);

            base.Begin();
        }

        protected override void DoUpdatePostActionEnd()
        {
            DeactivateOwner();
        }

        private string _strActionFormat;
    }

    private class StateUltimate :
        StatePlayAction<ZGDfiActorModeMasterAttack>
    {
        public StateUltimate(StateType type, ZGDfiActorModeMasterAttack owner, string actionName) :
            base(type, owner, actionName)
        {
        }

        protected override void DoBegin()
        {
            // Both prep states enter an ultimate only from a latched smash order, so this ends
            // that order if the pool still holds one.
            if (orderPool.orderAttackSmash != null)
            {
                orderPool.orderAttackSmash.TryEnd();
            }

            JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate.Invoke(actor);
        }

        protected override void DoUpdatePostActionEnd()
        {
            DeactivateOwner();
        }
    }
#endregion

#region Main
    /// <summary>
    /// Creates every state up front and starts in Inactive. Because the state objects persist,
    /// their fields carry over between activations.
    /// </summary>
    public ZGDfiActorModeMasterAttack(
        ZGDfiActorStrategyMaster.ModeType type, int priority,
        ZGDfiActorStrategyMaster strategy) :
        base(type, priority, strategy)
    {
        foreach (StateType stateType in Enum.GetValues(typeof(StateType)))
        {
            ModeState<ZGDfiActorModeMasterAttack> newState = AttackState.CreateState(stateType, this);
            AddState(newState);
        }

        SetupInitialState(StateType.Inactive);
    }

    /// <summary>
    /// Runs the base switch first, then reports an attack use, with the state name as text, for the
    /// hit and ultimate states. Prep, charge, recover, AirSimple and Inactive report nothing here.
    /// </summary>
    public override void SwitchToState(StateType stateType)
    {
        base.SwitchToState(stateType);

        switch (stateType)
        {
            case StateType.LandComboHit:
            case StateType.LandSmashHit:
            case StateType.LandUltimate:
            case StateType.AirSmashHit:
            case StateType.AirUltimate:
                ZGDfiEventDispatcher.sharedInstance.eventActorUseAttack.Invoke(actor, stateType.ToString());
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Waits only on a usable attack-prep order. If that order is usable but the mask forbids
    /// attacking, the getter ends the order, so reading this property can change the pool.
    /// </summary>
    public override bool isWaitingForActivation
    {
        get
        {
            bool isWaiting = false;
            if (orderPool.orderAttackPrep != null && orderPool.orderAttackPrep.couldBeUsed)
            {
                if (actor.movementMask.couldAttack)
                {
                    isWaiting = true;
                }
                else
                {
                    orderPool.orderAttackPrep.TryEnd();
                }
            }

            return isWaiting;
        }
    }

    /// <summary>
    /// The landed flag selects exactly one branch, and the air branch needs the separate
    /// couldAttackAir flag. If the matching flag is off, the prep order is ended and the mode
    /// deactivates itself at once.
    /// </summary>
    protected override void DoActivate()
    {
        bool couldAir = (actor.isLanded == false) && (actor.movementMask.couldAttackAir == true);
        bool couldLand = (actor.isLanded == true) && (actor.movementMask.couldAttack == true);

        if (couldLand)
        {
            SwitchToState(StateType.LandPrep);
        }
        else if (couldAir)
        {
            SwitchToState(StateType.AirPrep);
        }
        else
        {
            orderPool.orderAttackPrep.TryEnd();
            strategy.DeactivateMode(this);
        }
    }

    /// <summary>
    /// Guarded so that a repeated deactivation neither re-enters Inactive nor resets the index.
    /// </summary>
    protected override void DoDeactivate()
    {
        if (curStateType != StateType.Inactive)
        {
            SwitchToState(StateType.Inactive);
            _curComboHitIndex = 0;
        }
    }

    protected override void DoActiveUpdate()
    {
        curState.Update();
    }

    /// <summary>
    /// Shared between StateComboHit, which sets and advances it, and StateComboRecover, which reads
    /// it. It is zero after a deactivation.
    /// </summary>
    public int curComboHitIndex
    {
        get { return _curComboHitIndex; }
        set { _curComboHitIndex = value; }
    }

    private int _curComboHitIndex;
#endregion
}
