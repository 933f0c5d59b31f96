/*
 * Connects a press gesture recognizer to one motion producer. ZGestureFactory.CreateGrPress makes
 * the recognizer with this object as its press delegate. The begin and end callbacks set a flag,
 * and each Update hands that flag to the producer. Lock and Unlock turn the recognizer off and on.
 * Attach, Detach and isAttached are passed straight to the recognizer.
 */
using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Gesture;

/// <summary>
/// One-finger press item: the producer sees the control pressed while a touch begun in the area is
/// down. A press taken over by a rival recognizer ends at once.
/// </summary>
class SyviLiaControlGesturePressItem : ZIAttachable, ZGestureProducerPress.IPressDelegate, ZILockable, ZGDfiControl.IControlItem
{
    ZGDfiMotionProducer _motionProducer;
    ZIGestureRecognizer _grPress;

    bool _isPressed;
    /// <summary>
    /// Lock and Unlock go through this locker, which decides when DoLock and DoUnlock actually run.
    /// </summary>
    ZLocker _locker = new ZLockerSemaphore();

    public SyviLiaControlGesturePressItem(Rect areaRect, ZGDfiMotionProducer motionProducer)
    {
        _motionProducer = motionProducer;
        _grPress = ZGestureFactory.CreateGrPress(areaRect, this);
    }

    public ZIGestureRecognizer gestureRecognizer
    {
        get { return _grPress; }
    }

    /// <summary>
    /// Besides disabling the recognizer, this ends any motion the producer is running, so locking
    /// also stops a motion that is already under way.
    /// </summary>
    void DoLock()
    {
        _grPress.Disable();
        _motionProducer.TryEndMotion();
    }
    void DoUnlock()
    {
        _grPress.Enable();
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
    /// <summary>
    /// Hands the producer the press flag as it stands after the latest begin or end callback.
    /// </summary>
    public void Update()
    {
        _motionProducer.Update(_isPressed);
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

    #region implement ZGestureProducerPress.IPressDelegate
    public void OnGesturePressBegin(Vector2 position)
    {
        _isPressed = true;
    }
    /// <summary>
    /// Movement does not matter for a press; only the begin and end callbacks change the flag.
    /// </summary>
    public void OnGesturePressMove(Vector2 position)
    {
    }
    public void OnGesturePressEnd()
    {
        _isPressed = false;
    }
    #endregion

    #region implement ZIAttachable
    public bool isAttached
    {
        get { return _grPress.isAttached; }
    }
    public void Attach()
    {
        _grPress.Attach();
    }
    public void Detach()
    {
        _grPress.Detach();
    }
    #endregion
}
