/*
 * Keeps one lockable control context per context type and sorts a subclass's input items into
 * them, so all input of a context can be switched off at once. Awake builds the contexts before
 * the subclass hook runs, and the subclass calls SetupContexts once its items exist, for example
 * from DoStart. SetupContexts places each item in the Gameplay, Igm and Shield contexts by the
 * motions it can produce, then nests those three under All. LockContext and UnlockContext also
 * count locks per type, and ResetupContexts uses that count to move the locks onto freshly built
 * contexts.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using JalriNor.Skeleton;

abstract class ZGDfiControl : MonoBehaviour
{
    #region Sub types
    /// <summary>
    /// Input source that the contexts holding it can lock; SetupContexts uses IsProducibleMotion to
    /// decide which contexts those are.
    /// </summary>
    public interface IControlItem : ZILockable
    {
        void Update();

        bool IsProducibleMotion(ZGDfiMotion.Type motionType);
        int GetPlayerId();
    }
    #endregion

    /// <summary>
    /// One context per ContextType value, created in Awake and replaced in ResetupContexts; a
    /// lookup made before Awake finds no entry and the indexer throws.
    /// </summary>
    IDictionary<ZGDfiControlContext.ContextType, ZGDfiControlContext> _dictContext = new Dictionary<ZGDfiControlContext.ContextType, ZGDfiControlContext>();
    /// <summary>
    /// Net count of LockContext minus UnlockContext calls per type; a type that was never locked
    /// has no entry.
    /// </summary>
    IDictionary<ZGDfiControlContext.ContextType, int> _dictLockCount = new Dictionary<ZGDfiControlContext.ContextType, int>();

    #region Ctor & Dtor
    protected ZGDfiControl()
    {
    }
    #endregion

    #region Unity3d Messages
    protected virtual void Awake()
    {
        foreach (ZGDfiControlContext.ContextType ct in Enum.GetValues(typeof(ZGDfiControlContext.ContextType)))
        {
            _dictContext[ct] = new ZGDfiControlContext(ct);
        }

        DoAwake();
    }

    protected virtual void Start()
    {
        DoStart();
    }

    protected virtual void DoAwake() { }
    protected virtual void DoStart() { }
    #endregion

    #region
    protected abstract IEnumerable<IControlItem> GetControlItems();
    #endregion

    #region Common
    public ZGDfiIControlContext GetContext(ZGDfiControlContext.ContextType contextType)
    {
        var result = _dictContext[contextType];
        return result;
    }
    public void LockContext(ZGDfiControlContext.ContextType contextType)
    {
        foreach (var kv in _dictContext)
        {
        }
        _dictContext[contextType].Lock();
        int count;
        // TryGetValue leaves count at 0 for a type with no entry yet, so the first lock stores 1.
        _dictLockCount.TryGetValue(contextType, out count);
        _dictLockCount[contextType] = count + 1;
    }
    public void UnlockContext(ZGDfiControlContext.ContextType contextType)
    {
        foreach (var kv in _dictContext)
        {
        }
        _dictContext[contextType].Unlock();
        int count;
        _dictLockCount.TryGetValue(contextType, out count);
        _dictLockCount[contextType] = count - 1;
    }
    /// <summary>
    /// Replacing the contexts carries over the locks taken through LockContext, and callers keeping
    /// old references from GetContext will not see the new ones.
    /// </summary>
    protected void ResetupContexts(bool isShowIgmInGameplay)
    {
        // Releases each recorded lock on the old contexts so that the holds they passed down to
        // their items end before those contexts are dropped; the last loop then takes the same
        // number of locks on the new contexts.
        foreach (var kv in _dictLockCount)
        {
            for (int i = 0; i < kv.Value; i++) _dictContext[kv.Key].Unlock();
        }
        foreach (ZGDfiControlContext.ContextType ct in Enum.GetValues(typeof(ZGDfiControlContext.ContextType)))
        {
            _dictContext[ct] = new ZGDfiControlContext(ct);
        }
        SetupContexts(isShowIgmInGameplay);
        foreach (var kv in _dictLockCount)
        {
            for (int i = 0; i < kv.Value; i++) _dictContext[kv.Key].Lock();
        }
    }
    protected void SetupContexts(bool isShowIgmInGameplay)
    {
        // Motion set per context: an item joins a context when it can produce at least one motion
        // in that context's set.
        var dictContextMotionType = new Dictionary<ZGDfiControlContext.ContextType, HashSet<ZGDfiMotion.Type>>();

        dictContextMotionType[ZGDfiControlContext.ContextType.Gameplay] = new HashSet<ZGDfiMotion.Type>();
            var cvGameplay = dictContextMotionType[ZGDfiControlContext.ContextType.Gameplay];
            cvGameplay.Add(ZGDfiMotion.Type.MoveLeft);
            cvGameplay.Add(ZGDfiMotion.Type.MoveRight);
            cvGameplay.Add(ZGDfiMotion.Type.DashLeft);
            cvGameplay.Add(ZGDfiMotion.Type.DashRight);
            cvGameplay.Add(ZGDfiMotion.Type.JumpUp);
            cvGameplay.Add(ZGDfiMotion.Type.JumpDown);
            cvGameplay.Add(ZGDfiMotion.Type.Attack);
            cvGameplay.Add(ZGDfiMotion.Type.Shield);
            cvGameplay.Add(ZGDfiMotion.Type.SwitchCharacter);
            // Without this, an item whose only motion is ToggleIgm goes into Igm alone and keeps
            // working while Gameplay is locked.
            if (isShowIgmInGameplay)
            {
                dictContextMotionType[ZGDfiControlContext.ContextType.Gameplay].Add(ZGDfiMotion.Type.ToggleIgm);
            }
        dictContextMotionType[ZGDfiControlContext.ContextType.Igm] = new HashSet<ZGDfiMotion.Type> { ZGDfiMotion.Type.ToggleIgm };
        dictContextMotionType[ZGDfiControlContext.ContextType.Shield] = new HashSet<ZGDfiMotion.Type> { ZGDfiMotion.Type.Shield };

        foreach (var ctrlItem in GetControlItems())
        {
            foreach (var kvCt in dictContextMotionType)
            {
                foreach (var motionType in kvCt.Value)
                {
                    if (ctrlItem.IsProducibleMotion(motionType))
                    {
                        _dictContext[kvCt.Key].AddItem(ctrlItem);

                        // Stops at the first match, so an item is added to a context once; AddItem
                        // locks the item again on every call into a locked context. A Shield item
                        // matches in Gameplay and again in Shield, and so joins both.
                        break;
                    }
                }
            }
        }

        foreach (var kv in dictContextMotionType)
        {
            // All receives the three contexts rather than the items, and never itself, because
            // dictContextMotionType has no All key; locking All locks the three contexts and,
            // through them, their items.
            _dictContext[ZGDfiControlContext.ContextType.All].AddItem(_dictContext[kv.Key]);
        }
    }
    #endregion
}
