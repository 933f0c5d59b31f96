/*
 * Mirrors a host's bonus pickups on a client. The host's create (code 40), pickup (41) and destroy
 * (42) events drive the local portal. After applying a pickup, this client reports the destroy
 * back on code 42. The portal may still be generating the unit when a pickup or destroy arrives.
 * In that case the module records the pending action in a state, and OnBonusCreated carries it out
 * once the unit appears.
 */
using System.Collections;

using UnityEngine;

using ZGDfi;
using JalriNor.Global;
using JalriNor.Skeleton;


internal class ZGDfiDmBonusSlave : ZGDfiDriverModule
{
    /// <summary>
    /// 当主机通知奖励已经创建时的当前状态定义
    /// </summary>
    private enum StateType
    {
        /// <summary>
        /// 正常处理，正常的情况是，当前客户端就自身而言，已经产生了奖励物体
        /// </summary>
        Normal,

        /// <summary>
        /// 主机通知浮标已经被拾取，但是从声音效果上还没有表现，这个状态之前应该是主机通知创建奖励，而自己还没有创建
        /// </summary>
        DelayedPickUp,

        /// <summary>
        /// 主机通知奖励应该被销毁，但是从声音效果上还没有表现，这个状态之前应该是主机通知拾取，而自己还没有拾取
        /// </summary>
        DelayedDestroy
    }

    #region Fields
    private ZGDfiBonusPortal _portal;

    private ZGDfiGpModuleNetwork _moduleNetwork;

    /// <summary>
    /// Actor named by the last pickup event, kept so that a pickup deferred to OnBonusCreated knows
    /// whom to apply the bonus to.
    /// </summary>
    private ZGDfiActor _lastActor;

    /// <summary>
    /// Starts as Normal, the enum's default value; in Normal, OnBonusCreated does nothing.
    /// </summary>
    private StateType _curState;

    private ZGDfiNetworkReceiver _receiverBonusCreate;
    private ZGDfiNetworkReceiver _receiverBonusPickUp;

    private ZGDfiNetworkSender _senderBonusDestroy;
    private ZGDfiNetworkReceiver _recieverBonusDestroy;
    #endregion

    #region Constructor/Destructor
    public ZGDfiDmBonusSlave(ZGDfiDriver driver)
        : base(driver)
    {
        _portal = driver.GetComponent<ZGDfiBonusPortal>();

        _moduleNetwork = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleNetwork>();
    }
    #endregion

    #region Abstract functions
    protected override void DoBegin()
    {
        _portal.eventBonusCreated += OnBonusCreated;

        // All channels use the portal's object name as prefix, so each portal has its own traffic;
        // the destroy sender and receiver share code 42.
        _receiverBonusCreate = new ZGDfiNetworkReceiver(_portal.gameObject.name, /*eventCode*/40, OnClientEventBonusCreate);
        _receiverBonusPickUp = new ZGDfiNetworkReceiver(_portal.gameObject.name, /*eventCode*/41, OnClientEventBonusPickUp);
        _recieverBonusDestroy = new ZGDfiNetworkReceiver(_portal.gameObject.name, /*eventCode*/42, OnClientEventBonusDestroy);

        _senderBonusDestroy = new ZGDfiNetworkSenderSimple(_portal.gameObject.name, /*eventCode*/42, true);
    }

    protected override void DoEnd()
    {
        _portal.eventBonusCreated -= OnBonusCreated;

        _receiverBonusCreate.Dispose();
        _receiverBonusCreate = null;
        _receiverBonusPickUp.Dispose();
        _receiverBonusPickUp = null;

        _recieverBonusDestroy.Dispose();
        _recieverBonusDestroy = null;

        _senderBonusDestroy.Dispose();
        _senderBonusDestroy = null;
    }
    #endregion

    #region Event handling

    private void OnBonusCreated(ZGDfiBonusUnit unit)
    {
        // The state is not reset after a deferred action runs; later host events overwrite it.
        switch (_curState)
        {
            case StateType.DelayedDestroy:
                // 立即处理
                _portal.TryDestroyBonus();

                break;
            case StateType.DelayedPickUp:
                // 立即处理
                unit.Apply(_lastActor);
                _portal.TryDestroyBonus();

                // 将销毁结果发送给主机
                Hashtable paramData = new Hashtable();
                // The name here comes from the created unit's object, while the immediate path in
                // OnClientEventBonusPickUp sends the prefab name taken from the event.
                ZGDfiGpNetworkUtility.SerializeBonusName(unit.gameObject.name, paramData);
                _senderBonusDestroy.SendEvent(paramData);
                
                break;
        }
    }
    #endregion

    #region Network event handling
    private void OnClientEventBonusCreate(int clientNr, byte eventCode, Hashtable data)
    {
        // 产生的奖励的预制名
        string strPrefab = ZGDfiGpNetworkUtility.DeserializeBonusName(data);
        GameObject goPrefab = (GameObject)Resources.Load(strPrefab);

        // Whatever unit this client still has is removed first, so the host's bonus replaces it;
        // the create event also sets the state back to Normal.
        _portal.TryDestroyBonus();

        _portal.GenerateBonus(goPrefab);

        _curState = StateType.Normal;
    }

    private void OnClientEventBonusPickUp(int clientNr, byte eventCode, Hashtable data)
    {
        // 产生的奖励的预制名
        string strPrefab = ZGDfiGpNetworkUtility.DeserializeBonusName(data);
        // 拾取者
        int iSlotIndex = ZGDfiGpNetworkUtility.DeserializeSlotIndex(data);
        _lastActor = _moduleNetwork.FindActorBySlot(iSlotIndex);

        // 如果是正在产生当中的状态
        if (_portal.isGenerating)
        {
            // 相应处理
            if (_lastActor.strategy.permitions.couldApplyBonus)
            {
                // A pickup during generation is deferred. If the actor may not apply bonuses, the
                // state is left unchanged.
                _curState = StateType.DelayedPickUp;
            }
        }
        // 如果奖励已经存在，立即处理结果
        else if (_portal.curBonusUnit != null)
        {
            // When the unit already exists, the pickup is handled immediately. With neither a
            // generation in progress nor a unit present, the pickup is ignored.
            _curState = StateType.Normal;

            if (_lastActor.strategy.permitions.couldApplyBonus)
            {
                _portal.curBonusUnit.Apply(_lastActor);
                _portal.TryDestroyBonus();

                // 将销毁结果发送给主机
                Hashtable paramData = new Hashtable();
                ZGDfiGpNetworkUtility.SerializeBonusName(strPrefab, paramData);
                _senderBonusDestroy.SendEvent(paramData);
            }
        }
    }

    private void OnClientEventBonusDestroy(int clientNr, byte eventCode, Hashtable data)
    {
        // 拾取的奖励的预制名
        string strPrefab = ZGDfiGpNetworkUtility.DeserializeBonusName(data);

        // 如果是正在产生当中的状态
        if (_portal.isGenerating)
        {
            // Destroy follows the same pattern: it is deferred while generating, done at once if a
            // unit exists and ignored otherwise. Nothing is sent back from here.
            _curState = StateType.DelayedDestroy;
        }
        // 如果奖励已经存在，立即处理结果
        else if (_portal.curBonusUnit != null)
        {
            _curState = StateType.Normal;

            _portal.TryDestroyBonus();
        }
    }
    #endregion
}
