/*
 * Turns a press gesture over two screen areas into a lockable control item. The recognizer reports
 * the start and end of a press through the delegate callbacks, which queue true or false, and
 * Update takes one entry per call and passes it to the motion producer. Locking disables the
 * recognizer and ends any running motion. Attach and Detach are passed on to the recognizer.
 */
using System;
using System.Collections.Generic;

using JalriNor.Skeleton;
using JalriNor.Gesture;

class ZGDfiControlGestureDualPressItem : ZIAttachable, ZGestureProducerDualPress.IDualPressDelegate, ZILockable, ZGDfiControl.IControlItem
{
    ZGDfiMotionProducer _motionProducer;
    ZIGestureRecognizer _grDualPress;

    /// <summary>
    /// Press edges in the order they arrived: true marks a start, false marks an end.
    /// </summary>
    IList<bool> _pressList = new List<bool>();
    ZLocker _locker = new ZLockerSemaphore();

    public ZGDfiControlGestureDualPressItem(UnityEngine.Rect areaRectOne, UnityEngine.Rect areaRectTwo, ZGDfiMotionProducer motionProducer)
    {
        _motionProducer = motionProducer;
        _grDualPress = ZGestureFactory.CreateGrDualPress(areaRectOne, areaRectTwo, this);
    }

    public ZIGestureRecognizer gestureRecognizer
    {
        get { return _grDualPress; }
    }

    void DoLock()
    {
        _grDualPress.Disable();
        _motionProducer.TryEndMotion();
    }
    void DoUnlock()
    {
        _grDualPress.Enable();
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
        // Takes one edge per Update, so a start and an end that arrive together reach the producer
        // on two successive calls instead of cancelling out; when the queue is empty the producer
        // is not updated.
        if (_pressList.Count > 0)
        {
            var isPressed = _pressList[0];
            _pressList.RemoveAt(0);

            _motionProducer.Update(isPressed);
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
   
    #region implement ZGestureProducerDualPress.IDualPressDelegate
    public void OnGesturePressBegin(UnityEngine.Vector2 positionOne, UnityEngine.Vector2 positionTwo)
    {
        _pressList.Add(true);
    }
    public void OnGesturePressEnd()
    {
        _pressList.Add(false);
    }
    #endregion

    #region implement ZIAttachable
    public bool isAttached
    {
        get { return _grDualPress.isAttached; }
    }
    public void Attach()
    {
        _grDualPress.Attach();
    }
    public void Detach()
    {
        _grDualPress.Detach();
    }
    #endregion
}
