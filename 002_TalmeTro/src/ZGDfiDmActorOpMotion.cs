/*
 * Each update reads the current motions of one motion block and turns them into orders in the
 * driver's order pool. Held buttons (move, shield, attack) keep one standing order each: it is
 * created while the button is pressed and removed once it is released. Clicks (dash, jump) yield
 * one-shot orders with a time to live. A click is deduplicated by remembering the last motion
 * instance consumed for each type. Subscribers hear of each produced or removed order through
 * events. The attack producers run last, with this module as their delegate, so their produce and
 * end notifications go out through the same events.
 */
using System.Collections.Generic;

internal class ZGDfiDmActorOpMotion : ZGDfiDriverModule, ZGDfiHumanOp.IOpDelegate {
    /// <summary>
    /// Index into the global motion pool; it changes only through ResetMotionBlock, which also
    /// swaps the block.
    /// </summary>
    private int _motionBlockIndex;
    /// <summary>
    /// Last click motion consumed for each motion type. A click that is the same instance as the
    /// remembered one has already become an order, so it is not produced again on later updates
    /// while the block keeps returning it.
    /// </summary>
    private Dictionary<ZGDfiMotion.Type, ZGDfiMotion> _motionMemory = new Dictionary<ZGDfiMotion.Type, ZGDfiMotion>();
    private ZGDfiMotionBlock _motionBlock;
    private ZGDfiOrderPool _orderPool;
    /// <summary>
    /// Attack order producers, updated in list order at the end of each DoUpdate.
    /// </summary>
    private List<ZGDfiHumanOp> _orderProducers;
    private System.Action<ZGDfiOrder> _eventOrderProduce;
    private System.Action<ZGDfiOrder> _eventOrderEnd;
    private System.Action<ZGDfiOrder> _eventOrderRemove;
    public ZGDfiDmActorOpMotion(ZGDfiDriver driver, int motionBlockIndex) : base(driver) {
        this._motionBlockIndex = motionBlockIndex;
        // The block is looked up through the game controller's control module; ResetMotionBlock
        // repeats this lookup for a new index.
        this._motionBlock = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleControl>().motionPool.GetMotionBlock(this.motionBlockIndex);
        this._orderPool = driver.GetComponent<ZGDfiOrderPool>();
        this._orderProducers = new List<ZGDfiHumanOp>();
        this._orderProducers.Add(new ZGDfiHumanOpAttackSimple(this));
        this._orderProducers.Add(new ZGDfiHumanOpAttackSmash(this));
    }
    /// <summary>
    /// The add and remove accessors combine delegates by hand. The backing field stays null until
    /// something subscribes, which is why the raisers check for null.
    /// </summary>
    public event System.Action<ZGDfiOrder> eventOrderProduce {
        add {
            this._eventOrderProduce = (System.Action<ZGDfiOrder>)System.Delegate.Combine(this._eventOrderProduce, value);
        }
        remove {
            this._eventOrderProduce = (System.Action<ZGDfiOrder>)System.Delegate.Remove(this._eventOrderProduce, value);
        }
    }
    public event System.Action<ZGDfiOrder> eventOrderEnd {
        add {
            this._eventOrderEnd = (System.Action<ZGDfiOrder>)System.Delegate.Combine(this._eventOrderEnd, value);
        }
        remove {
            this._eventOrderEnd = (System.Action<ZGDfiOrder>)System.Delegate.Remove(this._eventOrderEnd, value);
        }
    }
    public event System.Action<ZGDfiOrder> eventOrderRemove {
        add {
            this._eventOrderRemove = (System.Action<ZGDfiOrder>)System.Delegate.Combine(this._eventOrderRemove, value);
        }
        remove {
            this._eventOrderRemove = (System.Action<ZGDfiOrder>)System.Delegate.Remove(this._eventOrderRemove, value);
        }
    }
    /// <summary>
    /// Sections run in a fixed order: move, shield, dash, jump, attack prep, then producers. Each
    /// do/while(false) lets break skip straight to the next section.
    /// </summary>
    protected override void DoUpdate() {
        // Every press check compares isPressed with this value, so held sections react to the
        // pressed state.
        bool stt_press = true;
        // -------------
        // / move
        // -------------
        do {
            var mLeftPress = _motionBlock.GetMotion(ZGDfiMotion.Type.MoveLeft) as ZGDfiMotionPress;
            var mRightPress = _motionBlock.GetMotion(ZGDfiMotion.Type.MoveRight) as ZGDfiMotionPress;
            var stt_left_pressed = (mLeftPress != null && mLeftPress.isPressed == stt_press);
            var stt_right_pressed = (mRightPress != null && mRightPress.isPressed == stt_press);
            // With neither direction held, any standing move order is announced as removed and
            // then taken out of the pool.
            if (!((stt_left_pressed) || (stt_right_pressed))) {
                // no orders
                if (_orderPool.orderMove != null) {
                    OnOrderRemove(_orderPool.orderMove);
                    _orderPool.RemoveOrder(_orderPool.orderMove);
                }
                break;
            }
            ZGDfiMotion.Type mtype;
            // Exactly one direction held picks that direction directly.
            if (stt_left_pressed && !stt_right_pressed) {
                mtype = ZGDfiMotion.Type.MoveLeft;
            } else if (!stt_left_pressed && stt_right_pressed) {
                mtype = ZGDfiMotion.Type.MoveRight;
            } else {
                // some trick for both dirs
                float left = mLeftPress.timePress;
                float right = mRightPress.timePress;
                if (left > right) {
                    mtype = ZGDfiMotion.Type.MoveLeft;
                } else {
                    mtype = ZGDfiMotion.Type.MoveRight;
                }
            }
            JalriNor.Model.ZDirHoriz newDir = DirHorizFromMotionType(mtype);
            // If the direction changed, the old move order is removed so that a new one is created
            // below. With the same direction the existing order is kept and no event fires.
            if (_orderPool.orderMove != null) {
                // check actual dir
                JalriNor.Model.ZDirHoriz actualDir = _orderPool.orderMove.contextAsMove.dirHoriz;
                if (actualDir != newDir) {
                    OnOrderRemove(_orderPool.orderMove);
                    _orderPool.RemoveOrder(_orderPool.orderMove);
                }
            }
            // Null here either because no move order existed or because it was just removed for a
            // direction change.
            if (_orderPool.orderMove == null) {
                // create order
                var orderCreated = new ZGDfiOrder(ZGDfiOrder.Type.Move, new ZGDfiOrder.ContextMove(newDir));
                // Subscribers are notified before the pool takes the order; every section keeps
                // this order of calls.
                OnOrderProduce(orderCreated);
                _orderPool.TakeNewOrder(orderCreated);
            }
        } while (false);
        // -------------
        // / shield
        // -------------
        do {
            var mShield = _motionBlock.GetMotion(ZGDfiMotion.Type.Shield) as ZGDfiMotionPress;
            var stt_isShieldPressed = (mShield != null && mShield.isPressed == stt_press);
            if (!stt_isShieldPressed) {
                // no order
                if (_orderPool.orderShield != null) {
                    // cancel
                    OnOrderRemove(_orderPool.orderShield);
                    _orderPool.RemoveOrder(_orderPool.orderShield);
                }
                break;
            }
            // At most one shield order is created per press, since a new one is made only while
            // none is standing.
            if (_orderPool.orderShield == null) {
                // create order
                var orderCreated = new ZGDfiOrder(ZGDfiOrder.Type.Shield, null);
                OnOrderProduce(orderCreated);
                _orderPool.TakeNewOrder(orderCreated);
            }
        } while (false);
        // -------------
        // / dash
        // -------------
        do {
            var mDashLeft = _motionBlock.GetMotion(ZGDfiMotion.Type.DashLeft) as ZGDfiMotionClick;
            var mDashRight = _motionBlock.GetMotion(ZGDfiMotion.Type.DashRight) as ZGDfiMotionClick;
            // Left is checked first. If both dash clicks are new in the same update, only left is
            // produced; next update left is remembered, so right is produced then, provided the
            // block still returns it.
            if ((mDashLeft != null) && (!CheckMotionMemory(mDashLeft))) {
                var orderCreated = new ZGDfiOrder(ZGDfiOrder.Type.Dash, new ZGDfiOrder.ContextDash(JalriNor.Model.ZDirHoriz.Left));
                // One-shot orders get a time to live from ZConst.orderScheduledLiveTime; the held
                // orders above get none.
                orderCreated.restTimeToLive = TalmeTro.ZConst.orderScheduledLiveTime;
                OnOrderProduce(orderCreated);
                _orderPool.TakeNewOrder(orderCreated);
                UpdateMotionMemory(mDashLeft);
            } else if ((mDashRight != null) && (!CheckMotionMemory(mDashRight))) {
                var orderCreated = new ZGDfiOrder(ZGDfiOrder.Type.Dash, new ZGDfiOrder.ContextDash(JalriNor.Model.ZDirHoriz.Right));
                orderCreated.restTimeToLive = TalmeTro.ZConst.orderScheduledLiveTime;
                OnOrderProduce(orderCreated);
                _orderPool.TakeNewOrder(orderCreated);
                UpdateMotionMemory(mDashRight);
            }
        } while (false);
        // -------------
        // / jump
        // -------------
        do {
            // Up and down are checked independently, so both can produce an order in the same
            // update.
            var mJumpUp = _motionBlock.GetMotion(ZGDfiMotion.Type.JumpUp) as ZGDfiMotionClick;
            if ((mJumpUp != null) && (!CheckMotionMemory(mJumpUp))) {
                var orderCreated = new ZGDfiOrder(ZGDfiOrder.Type.JumpUp, null);
                orderCreated.restTimeToLive = TalmeTro.ZConst.orderScheduledLiveTime;
                OnOrderProduce(orderCreated);
                _orderPool.TakeNewOrder(orderCreated);
                UpdateMotionMemory(mJumpUp);
            }
            var mJumpDown = _motionBlock.GetMotion(ZGDfiMotion.Type.JumpDown) as ZGDfiMotionClick;
            if ((mJumpDown != null) && (!CheckMotionMemory(mJumpDown))) {
                var orderCreated = new ZGDfiOrder(ZGDfiOrder.Type.JumpDown, null);
                orderCreated.restTimeToLive = TalmeTro.ZConst.orderScheduledLiveTime;
                OnOrderProduce(orderCreated);
                _orderPool.TakeNewOrder(orderCreated);
                UpdateMotionMemory(mJumpDown);
            }
        } while (false);

        // -------------
        // / attacks (common)
        // -------------
        do {
            // attack button term
            var mAttack = _motionBlock.GetMotion(ZGDfiMotion.Type.Attack) as ZGDfiMotionPress;
            // The AttackPrep order lives exactly as long as the attack button is held; the smash
            // producer watches it.
            var stt_isAttackPressed = (mAttack != null && mAttack.isPressed == stt_press);
            if (stt_isAttackPressed) {
                if (_orderPool.orderAttackPrep == null) {
                    var orderCreated = new ZGDfiOrder(ZGDfiOrder.Type.AttackPrep, null);
                    OnOrderProduce(orderCreated);
                    _orderPool.TakeNewOrder(orderCreated);
                }
            } else if (_orderPool.orderAttackPrep != null) {
                OnOrderRemove(_orderPool.orderAttackPrep);
                _orderPool.RemoveOrder(_orderPool.orderAttackPrep);
            }
        } while (false);

        // -------------
        // / produce attack orders
        // -------------
        foreach (ZGDfiHumanOp op in _orderProducers) {
            op.Update();
        }
    }
    public int motionBlockIndex {
        get {
            return this._motionBlockIndex;
        }
    }
    /// <summary>
    /// Only the block changes. Motion memory is kept and compared by instance against motions from
    /// the new block.
    /// </summary>
    public void ResetMotionBlock(int newIndex) {
        ZGDfiMotionPool mp = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleControl>().motionPool;
        this._motionBlockIndex = newIndex;
        this._motionBlock = mp.GetMotionBlock(this._motionBlockIndex);
    }
    /// <summary>
    /// Raised before the pool removal, so handlers still see the order in the pool.
    /// </summary>
    private void OnOrderRemove(ZGDfiOrder order) {
        if (this._eventOrderRemove != null) {
            this._eventOrderRemove(order);
        }
    }
    /// <summary>
    /// Only MoveLeft and MoveRight are passed in here; any other type falls back to Left.
    /// </summary>
    private JalriNor.Model.ZDirHoriz DirHorizFromMotionType(ZGDfiMotion.Type btnType) {
        JalriNor.Model.ZDirHoriz mtype;
        switch (btnType) {
        case ZGDfiMotion.Type.MoveLeft:
            mtype = JalriNor.Model.ZDirHoriz.Left;
            break;
        case ZGDfiMotion.Type.MoveRight:
            mtype = JalriNor.Model.ZDirHoriz.Right;
            break;
        default:
            mtype = JalriNor.Model.ZDirHoriz.Left;
            break;
        }
        return mtype;
    }
    /// <summary>
    /// True only when the remembered motion for this type equals (==) the given one. An unseen type
    /// returns false, so its first click is always produced.
    /// </summary>
    private bool CheckMotionMemory(ZGDfiMotion motion) {
        bool res = false;
        if (_motionMemory.ContainsKey(motion.type)) {
            res = (_motionMemory[motion.type] == motion);
        }
        return res;
    }    
    private void UpdateMotionMemory(ZGDfiMotion motion) {
        _motionMemory[motion.type] = motion;
    }
    public ZGDfiOrderPool orderPool {
        get {
            return this._orderPool;
        }
    }
    #region ZGDfiHumanOp.IOpDelegate
    /// <summary>
    /// Part of the delegate contract for the producers; DoUpdate also uses it for its own orders.
    /// </summary>
    public void OnOrderProduce(ZGDfiOrder order) {
        if (this._eventOrderProduce != null) {
            this._eventOrderProduce(order);
        }
    }
    /// <summary>
    /// Raised only by producers ending their orders; DoUpdate never calls it.
    /// </summary>
    public void OnOrderEnd(ZGDfiOrder order) {
        if (this._eventOrderEnd != null) {
            this._eventOrderEnd(order);
        }
    }
    #endregion
}
