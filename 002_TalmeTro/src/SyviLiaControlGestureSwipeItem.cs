/*
 * Connects a swipe recognizer for one area and direction to one motion producer. The recognizer
 * calls OnGestureSwipe, which only raises a flag. Update passes that flag to the producer and then
 * lowers it. Locking disables the recognizer and ends the producer's motion, and attaching is
 * passed through to the recognizer.
 */
using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Gesture;
using JalriNor.Model;

/// <summary>
/// Swipe item. A swipe sets a flag that the producer sees as pressed for exactly one Update.
/// </summary>
class SyviLiaControlGestureSwipeItem : ZIAttachable, ZILockable, ZGDfiControl.IControlItem
{
    ZGDfiMotionProducer _motionProducer;
    ZIGestureRecognizer _grSwipe;

    /// <summary>
    /// Raised by a swipe and lowered by Update, so several swipes between two Updates reach the
    /// producer as a single true.
    /// </summary>
    bool _isSwiped;
    ZLocker _locker = new ZLockerSemaphore();

    public SyviLiaControlGestureSwipeItem(Rect areaRect, ZDirQuad dirQuad, bool isFast, ZGDfiMotionProducer motionProducer)
    {
        _motionProducer = motionProducer;
        _grSwipe = ZGestureFactory.CreateGrSwipe(areaRect, dirQuad, isFast, OnGestureSwipe);
    }

    public ZIGestureRecognizer gestureRecognizer
    {
        get { return _grSwipe; }
    }

    /// <summary>
    /// Ends the producer's motion as well as disabling the recognizer, so a lock stops a motion
    /// already running.
    /// </summary>
    void DoLock()
    {
        _grSwipe.Disable();
        _motionProducer.TryEndMotion();
    }
    void DoUnlock()
    {
        _grSwipe.Enable();
    }

    void OnGestureSwipe()
    {
        _isSwiped = true;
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
    /// The flag must be passed before it is cleared: a swipe before this call gives true now and
    /// false on the next call.
    /// </summary>
    public void Update()
    {
        _motionProducer.Update(_isSwiped);

        if (_isSwiped)
        {
            _isSwiped = false;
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
        get { return _grSwipe.isAttached; }
    }
    public void Attach()
    {
        _grSwipe.Attach();
    }
    public void Detach()
    {
        _grSwipe.Detach();
    }
    #endregion
}
