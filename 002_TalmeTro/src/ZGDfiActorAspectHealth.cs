/**************************************************
 * 演员生命逻辑，会产出以下事件
 *  - eventTakeHit         : Hit 物体打到自己，包含挨打，无视和多段打击
 *  - eventHpChange        : Hp 值改变
 *  - eventLoseAllHp       : 失去所有 Hp
 **************************************************/

using UnityEngine;
using System;
using JalriNor;
using JalriNor.Model;
using JalriNor.Skeleton;


[RequireComponent(typeof(ZGDfiActor))]
public class ZGDfiActorAspectHealth : MonoBehaviour, ZGDfiIHitDelegate {

    /// <summary>
    /// Cached in Awake. It supplies maxHp, defence, the MaxHp stat, the head state mask and the
    /// strategy.
    /// </summary>
    private ZGDfiActor _actor;                          // 自己的 ZGDfiActor

    #region Event and Data /////////////////////////////////////////////////

    /// <summary>
    /// Each event starts with a no-op delegate, so invoking it never fails when nothing is
    /// subscribed.
    /// </summary>
    private Action<ZGDfiImpactHit> _eventTakeHit = (a) => { };
    public event Action<ZGDfiImpactHit> eventTakeHit {
        add { _eventTakeHit += value; }
        remove { _eventTakeHit -= value; }
    }

    private Action<float> _eventHpChange = (a) => { };
    public event Action<float> eventHpChange {
        add { _eventHpChange += value; }
        remove { _eventHpChange -= value; }
    }

    private Action _eventLoseAllHp = () => { };
    public event Action eventLoseAllHp {
        add { _eventLoseAllHp += value; }
        remove { _eventLoseAllHp -= value; }
    }

    // 可以被序列化显示 Unity 3D 监视器上的数据

    [SerializeField]
    private float _curHpCount = 100f;                   // 目前 Hp 数量（血量）

    /// <summary>
    /// Set by every damage through ResetLastHitter, and cleared by Update once _timeoutLastHit has
    /// passed.
    /// </summary>
    [SerializeField]
    private ZGDfiActor _lastHitter;                     // 最后攻击我的谁
    [SerializeField]
    private ZTime.TimePoint _timeoutLastHit;            // 攻击我的谁的剩余存在时间

    #endregion

    /// <summary>
    /// HP starts at the actor's maxHp, and later MaxHp changes rescale it through OnMaxHpChange, so
    /// the actor's stats must be ready by Awake.
    /// </summary>
    void Awake() {
        _actor = this.GetComponent<ZGDfiActor>();
        _curHpCount = _actor.maxHp;
        _actor.GetStat("MaxHp").eventValueChange += OnMaxHpChange;
    }

    void Update() {
        if (_lastHitter != null && !_timeoutLastHit.isInFuture) {
            _lastHitter = null;
        }
    }


    public float curHpCount {
        get { return _curHpCount; }
    }

    public ZGDfiActor lastHitter {
        get { return _lastHitter; }
    }


    /// <summary>
    /// 增减 Hp 值
    /// </summary>
    /// <param name="dHp">更改值</param>
    public void AddHp(float dHp) {
        // 这里的生命值不能大于，最大生命值的逻辑写的有些奇怪
        float nHp = Mathf.Min(_curHpCount + dHp, _actor.maxHp);
        // Caps only at maxHp: for example, 90 + 30 with max 100 gives 100. There is no floor at
        // zero and no eventLoseAllHp here; only ReduceHp does those.
        SetHp(nHp);
    }

    /// <summary>
    /// Stores the value without clamping and always raises eventHpChange, even when the value is
    /// unchanged.
    /// </summary>
    public void SetHp(float hp) {
        _curHpCount = hp;
        _eventHpChange.Invoke(hp);
    }

    public void HandleDamage(float damage, ZGDfiActor hitter) {
        float realDamage;
        HandleDamage(damage, hitter, out realDamage);
    }

    public void HandleDamage(float damage, ZGDfiActor hitter, out float outRealDamage) {
        // 计算实际伤害
        float defence = _actor.defence;
        // Defence is capped at 100 so the multiplier can't go negative; it has no lower bound.
        // Example: damage 50 with defence 30 gives 50 × 0.7 = 35, and defence 150 is capped to
        // 100, giving 0.
        defence = Mathf.Min(defence, 100);
        float realDamage = damage * (1f - defence / 100f);

        // Update last hitter
        ResetLastHitter(hitter);

        // Hp 可见状态也需要即时更新
        // 这里的 HandleDamage 会把实际伤害 realDamage 反应到生命上，造成扣血
        ReduceHp(realDamage);

        // Send event: eventActorGotDamage
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorGotDamage(_actor, hitter, realDamage);

        // The last hitter is recorded before ReduceHp, so eventLoseAllHp handlers can already read
        // lastHitter as the actor that finished this one.
        outRealDamage = realDamage;
    }

    /// <summary>
    /// Keeps the HP ratio when max HP changes: 50 of 100 becomes 100 when max rises to 200. If
    /// prevValue is 0, HP stays as it is, but eventHpChange still fires.
    /// </summary>
    void OnMaxHpChange(ZISmartValue<float> curValue, float prevValue){
        // 比例为准的最大生命值减少逻辑
        float nValueHp = _curHpCount;
        // 防止分母为零
        if (prevValue != 0f) {
            nValueHp = _curHpCount * (curValue.value / prevValue);
        }

        SetHp(nValueHp);
    }

    void ReduceHp(float dHp) {
        // Floors at 0, and eventLoseAllHp fires on every reduction that ends at exactly 0,
        // including further hits on an actor already at 0.
        float nHp = Mathf.Max(_curHpCount - dHp, 0f);
        SetHp(nHp);

        if (nHp == 0f) {
            _eventLoseAllHp();
        }
    }

    void ResetLastHitter(ZGDfiActor hitter) {
        _lastHitter = hitter;
        // The expiry is a game-time point ZTime.CreateTimePointGame builds from
        // ZConst.actorLastHitterTimeout; Update clears the hitter once it is no longer in the
        // future.
        _timeoutLastHit = ZTime.CreateTimePointGame(TalmeTro.ZConst.actorLastHitterTimeout);
    }


    #region ZGDfiIHitDelegate /////////////////////////////////////////////////

    public void HandleHit(ZGDfiImpactHit impactHit, out bool outIsHitTaken, out float outRealDamage) {
        bool isHitTaken = true;
        float realDamage = 0f;

        // 1. 如果拥有护盾，只有破盾攻击人能造成伤害
        //    如果是无敌的状态，没有人能伤害我
        bool isShieldEnough = !_actor.headStateMask.isShielded || impactHit.isShieldBreak == isHitTaken;
        // Because isHitTaken is still true here, the shield test reduces to
        // impactHit.isShieldBreak. A hit lands only if the actor isn't immortal and is either
        // unshielded or hit by a shield breaker.
        bool tryApplyHit = !_actor.headStateMask.isImmortal && isShieldEnough;

        if (tryApplyHit) {
            // 回调 eventTakeHit，击打传来的物体传来了攻击结果
            // 同时执行 Actor 给 Apect 预留的回调
            _eventTakeHit(impactHit);
            // The hit events fire before the permission check, so listeners see every landed hit,
            // even one that deals no damage.
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorTakeHit(_actor, impactHit);


            // 1.2. 如果可被打击（状态允许），可以给它实际的打击伤害
            if (_actor.strategy.permitions.shouldApplyHit) {
                // 实际接受伤害
                HandleDamage(impactHit.damage, impactHit.ownerActor, out realDamage);
            }
        }

        // The result reports only the immortal and shield test; a landed hit the strategy blocks
        // comes back as taken with 0 damage.
        outIsHitTaken = tryApplyHit;
        outRealDamage = realDamage;
    }

    #endregion ZGDfiIHitDelegate /////////////////////////////////////////////////

}
