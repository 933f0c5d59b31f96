/*
 * Binds an actor to its impacts. Awake sets the actor as owner of every impact under the action
 * container, links each hit's Damage stat to the actor's Strength stat, and makes sure a state
 * container exists. State impacts join through RequestAttach: it raises eventRequestImpactAttach,
 * asks the actor's strategy, and then either calls AcceptAttach or destroys the state's
 * GameObject. AcceptAttach first evicts states with the same non-empty rival tag, then lists and
 * reparents the new state, runs its inner attach callback and sets its actor status. AcceptDetach
 * undoes the list entry, the parent and the status. _impactStateList is the shared record that
 * rival checks and RemoveAllFiniteImpacts read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JalriNor.Unity3d;


[RequireComponent(typeof(ZGDfiActor))]
public class ZGDfiActorAspectImpact : MonoBehaviour, ZGDfiIImpactStateKeeper {
    /// <summary>
    /// Both container names are read only in Awake, so changing them later has no effect.
    /// </summary>
    public string actionContainerName = "impacts_action";
    public string stateContainerName = "impacts_state";

    private ZGDfiActor _actor;				            // 自己的 ZGDfiActor

    private Transform _trActionContainer;
    private Transform _trStateContainer;

    private Action<ZGDfiImpactState> _eventRequestImpactAttach = (a) => { };
    public event Action<ZGDfiImpactState> eventRequestImpactAttach {
        add { _eventRequestImpactAttach += value; }
        remove { _eventRequestImpactAttach -= value; }
    }

    private List<ZGDfiImpactState> _impactStateList = new List<ZGDfiImpactState>();


    void Awake() {
        // Awake needs a child with this name, and every direct child of it must carry a
        // ZGDfiImpact, because the loop below uses both without checking.
        _trActionContainer = transform.FindChild(actionContainerName);
        _actor = GetComponent<ZGDfiActor>();

        foreach (Transform tr in _trActionContainer) {
            ZGDfiImpact impact = tr.GetComponent<ZGDfiImpact>();
            impact.ownerActor = _actor;

            // GetComponentsInChildren also returns the component on tr itself, so the direct
            // impact is assigned twice and impacts nested at any depth get the same owner.
            foreach (ZGDfiImpact childImpact in tr.GetComponentsInChildren<ZGDfiImpact>()) {
                childImpact.ownerActor = _actor;
            }

            // 点特殊处理一下 Hit 和 actor、actor.ability 之间的根据绑定:
            // 伤害 
            //         = hitSetting.damage * (1 + ability.strength * 0.01)
            if (impact is ZGDfiImpactHit) {
                ZGDfiImpactHit hit = (ZGDfiImpactHit)impact;
                var strengthDependency = hit.gameObject.AddComponent<ZGDfiDependencyActorToImpactHit>();
                strengthDependency.actor = _actor;
                // The string keys name the linked stats: the actor's "Strength" drives the hit's
                // "Damage", scaled by factor.
                strengthDependency.actorStatKey = "Strength";
                strengthDependency.hit = hit;
                strengthDependency.hitStatKey = "Damage";
                strengthDependency.factor = 0.01f;
            }
        }

        _trStateContainer = transform.FindChild(stateContainerName);
        // If the state container is missing, one is created under the actor and reset to local
        // origin, so states reparented into it sit at the actor's origin.
        if (_trStateContainer == null) {
            GameObject goState = new GameObject(stateContainerName);
            _trStateContainer = goState.transform;
            _trStateContainer.parent = transform;
            _trStateContainer.LocalReset();
        }
    }


    /// <summary>
    /// Walks slash-separated child names down from the action container; for example "combo/kick"
    /// finds child combo and then its child kick. Empty segments are skipped, so an empty path
    /// returns the component on the container itself. If a name isn't found, the Transform becomes
    /// null and the next lookup throws NullReferenceException.
    /// </summary>
    public TImpact GetActionImpactByPath<TImpact>(string path) where TImpact : ZGDfiImpact{
        TImpact impact = null;
        string[] sliceImpactName = path.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);

        Transform trChildToFind = _trActionContainer.transform;
        foreach (string strImpactName in sliceImpactName) {
            Transform trCurr = trChildToFind.FindChild(strImpactName);
            trChildToFind = trCurr;
        }

        impact = trChildToFind.GetComponent<TImpact>();
        return impact;
    }


    /// <summary>
    /// Awake 前添加 State 的处理方法
    /// ～20150620
    /// </summary>
    public void AttachPreAddedImpacts() {
        if (_trStateContainer.childCount > 0) {
            // Unattached states are collected first and detached from the container before any
            // attach, because reparenting while enumerating the container's children would change
            // that enumeration.
            List<ZGDfiImpactState> stateToAttach = new List<ZGDfiImpactState>(_trStateContainer.childCount);
            foreach (Transform tr in _trStateContainer) {
                var state = tr.GetComponent<ZGDfiImpactState>();
                if (!state.isAttached) {
                    stateToAttach.Add(state);
                }
            }

            stateToAttach.ForEach((x) => { x.transform.parent = null; });
            foreach (var state in stateToAttach) {
                state.AttachWithOwnage(this);
            }
        }
    }

    /// <summary>
    /// 去除所有特殊效果
    /// </summary>
    public void RemoveAllFiniteImpacts() {
        // Non-infinite states are copied into a separate list, so that destroying them doesn't
        // happen while _impactStateList is being iterated and may be changing. Infinite states are
        // kept.
        List<ZGDfiImpactState> statesToRemove = new List<ZGDfiImpactState>();

        foreach (ZGDfiImpactState state in _impactStateList) {
            if (!state.isInfinite) {
                statesToRemove.Add(state);
            }
        }

        foreach (ZGDfiImpactState stateToRemove in statesToRemove) {
            stateToRemove.ForceDetachAndDestroy();
        }
    }


    #region ZGDfiIImpactStateKeeper //////////////////////////////////////////

    public ZGDfiActor actor {
        get { return _actor; }
    }

    public void RequestAttach(ZGDfiImpactState impactState, Action<ZGDfiIImpactStateKeeper> funcInnerAttach) {
        // 1. 各方发送通知
        _eventRequestImpactAttach(impactState);

        // 2. 根据演员策略，判断是否能够添加
        if (_actor.strategy.CouldAttachImpact(impactState)) {
            AcceptAttach(impactState, funcInnerAttach);
        }
        else {
            // The request event has already fired, so listeners also see requests that the
            // strategy rejects.
            MonoBehaviour.Destroy(impactState.gameObject);
        }
    }

    #region attach_ /////////////////////////////////

    /// <summary>
    /// Accepter 的 RequestAttach 方法的结果导致 AcceptAttach 方法作为 Owner 的方法调用
    /// 20150621
    /// </summary>
    /// <param name="impactState"></param>
    /// <param name="funcInnerAttach"></param>
    public void AcceptAttach(ZGDfiImpactState impactState, Action<ZGDfiIImpactStateKeeper> funcInnerAttach) {
        // 0. 对手标签冲突的处理
        if (impactState.rivalTag != null && impactState.rivalTag != string.Empty) {
            // Every listed state with the same non-empty rival tag is force-detached and destroyed
            // before the new one is added, so the new state replaces its rivals instead of
            // stacking with them.
            var rivalStateList = _impactStateList.FindAll(
                (x) => { return impactState.rivalTag == x.rivalTag; }
            );

            foreach (var rivalState in rivalStateList) {
                rivalState.ForceDetachAndDestroy();
            }
        }

        // 3. 添加 ZGDfiImpactState 的逻辑
        _impactStateList.Add(impactState);
        // The state is listed and parented before funcInnerAttach runs, so the callback finds it
        // already owned by this keeper.
        impactState.transform.parent = _trStateContainer.transform;
        impactState.transform.LocalReset();

        // 4. 通知 ZGDfiImpactState 挂载成功
        funcInnerAttach(this);

        // 5. 添加 ZGDfiImpactState 对演员状态添加的逻辑
        if (impactState.actorStatus != ZGDfiActor.StatusType.None) {
            // A status is set only when the state declares one other than None; AcceptDetach
            // unsets that same status.
            _actor.SetStatus(impactState.actorStatus);
        }
    }

    #endregion

    #region detach_ /////////////////////////////////

    /// <summary>
    /// Accepter 的 RequestAttach 方法的结果导致 AcceptDetach 方法作为 Owner 的方法调用
    /// 20150621
    /// </summary>
    /// <param name="impactState"></param>
    /// <param name="funcInnerDetach"></param>
    public void AcceptDetach(ZGDfiImpactState impactState, Action funcInnerDetach) {
        // Removing a state that isn't listed does nothing. The state is unparented before its
        // detach callback runs, and its status is unset last.
        _impactStateList.Remove(impactState);

        impactState.transform.parent = null;
        funcInnerDetach();

        // 5. 移除 ZGDfiImpactState 对演员状态添加的逻辑
        if (impactState.actorStatus != ZGDfiActor.StatusType.None) {
            _actor.UnsetStatus(impactState.actorStatus);
        }
    }

    #endregion

    #endregion ZGDfiIImpactStateKeeper /////////////////////////////////////////////////
}
