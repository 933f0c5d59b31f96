/*
 * Turns a ZGDfiControlButton into a lockable control item. It registers itself as the button's
 * delegate, stores the pressed state from OnPress, and passes that state to its motion producer on
 * every Update, so a held button reports true on each update.
 */
using System;

using JalriNor.Skeleton;

class ZGDfiControlButtonItem : ZILockable, ZGDfiControl.IControlItem, ZGDfiIButtonDelegate<ZGDfiMotion.Type>
{
    ZGDfiControlButton _button;
    ZGDfiMotionProducer _motionProducer;

    bool _isPressed;

    ZLocker _locker = new ZLockerSemaphore();

    public ZGDfiControlButtonItem(ZGDfiControlButton button, ZGDfiMotionProducer.Def producerDef)
    {
        _button = button;
        _button.AddDelegate(this);

        _motionProducer = ZGDfiMotionProducer.Create(producerDef);
    }

    /// <summary>
    /// Ends any running motion before disabling the UIButton, so a lock taken in the middle of a
    /// press does not leave the motion running.
    /// </summary>
    void DoLock()
    {
        _motionProducer.TryEndMotion();

        var uiButton = _button.GetComponent<UIButton>();
        uiButton.isEnabled = false;
    }

    void DoUnlock()
    {
        var uiButton = _button.GetComponent<UIButton>();
        uiButton.isEnabled = true;
    }

    #region implement ZILockable
    public bool isLocked
    {
        get { return _locker.isLocked; }
    }
    /// <summary>
    /// The locker receives DoLock as a callback and decides when it runs; Unlock does the same with
    /// DoUnlock.
    /// </summary>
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

    #region implement _ZGDfiIButtonDelegate

    /// <summary>
    /// Clicks are not used; only the press state drives the producer.
    /// </summary>
    public void OnClick(ZGDfiMotion.Type buttonType, object buttonTag)
    {
    }

    public void OnPress(ZGDfiMotion.Type buttonType, bool isPressed)
    {
        _isPressed = isPressed;
    }

    #endregion
}
