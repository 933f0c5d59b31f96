using UnityEngine;

using JalriNor.Skeleton;

/// <summary>
/// Bridges one keyboard key to a motion producer: the key is polled on every Update. While locked
/// the key reads as released.
/// </summary>
class ZGDfiControlKeyboardItem : ZILockable, ZGDfiControl.IControlItem
{
    KeyCode _keyCode;
    ZGDfiMotionProducer _motionProducer;

    ZLocker _locker = new ZLockerSemaphore();

    public ZGDfiControlKeyboardItem(KeyCode keyCode, ZGDfiMotionProducer motionProducer)
    {
        _keyCode = keyCode;
        _motionProducer = motionProducer;
    }

    void DoLock()
    {
        // A held key would otherwise leave its motion running while locked.
        _motionProducer.TryEndMotion();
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
        _locker.Unlock(null);
    }
    #endregion

    #region implement ZGDfiControl.IControlItem
    public void Update()
    {
        _motionProducer.Update(!isLocked && Input.GetKey(_keyCode));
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
}
