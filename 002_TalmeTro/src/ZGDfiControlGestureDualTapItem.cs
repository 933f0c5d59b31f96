/*
 * Turns a tap on two screen areas into a lockable control item. The recognizer's callback sets a
 * flag, and Update passes the flag to the motion producer and then clears it, so each tap reaches
 * the producer as true for a single update. Locking disables the recognizer and ends any running
 * motion.
 */
using System;

using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Gesture;

class ZGDfiControlGestureDualTapItem : ZIAttachable, ZILockable, ZGDfiControl.IControlItem
{
    ZGDfiMotionProducer _motionProducer;
    ZIGestureRecognizer _grDualTap;

    /// <summary>
    /// Set by the tap callback and cleared in Update once the producer has seen it.
    /// </summary>
    bool _isDualTaped;
    ZLocker _locker = new ZLockerSemaphore();

    public ZGDfiControlGestureDualTapItem(Rect areaRectOne, Rect areaRectTwo, ZGDfiMotionProducer motionProducer)
    {
        _motionProducer = motionProducer;
        _grDualTap = ZGestureFactory.CreateGrDualTap(areaRectOne, areaRectTwo, OnGestureDualTap);
    }

    public ZIGestureRecognizer gestureRecognizer
    {
        get { return _grDualTap; }
    }

    void DoLock()
    {
        _grDualTap.Disable();
        _motionProducer.TryEndMotion();
    }
    void DoUnlock()
    {
        _grDualTap.Enable();
    }

    void OnGestureDualTap(Vector2 positionOne, Vector2 positionTwo)
    {
        _isDualTaped = true;
    }

    #region implement ZILockable
    public bool isLocked
    {
        get { return _locker.isLocked; }
    }
    public void Lock()
    {
        _locker.Lock(DoLock);
    }
    public void Unlock()
    {
        _locker.Unlock(DoUnlock);
    }
    #endregion

    #region implement ZGDfiControl.IControlItem
    public void Update()
    {
        // The producer is updated on every call, with false between taps; several taps before one
        // Update still give a single true.
        _motionProducer.Update(_isDualTaped);

        if (_isDualTaped)
        {
            _isDualTaped = false;
        }
    }
    public bool IsProducibleMotion(ZGDfiMotion.Type motionType)
    {
        var result = _motionProducer.motionType == motionType;
        return result;
    }
    public int GetPlayerId()
    {
        var result = _motionProducer.playerId;
        return result;
    }
    #endregion

    #region implement ZIAttachable
    public bool isAttached
    {
        get { return _grDualTap.isAttached; }
    }
    public void Attach()
    {
        _grDualTap.Attach();
    }
    public void Detach()
    {
        _grDualTap.Detach();
    }
    #endregion
}
