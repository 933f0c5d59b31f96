/*
 * Button that changes its sprite and label colour with its lock and press state, and forwards
 * presses and clicks, tagged with its motion type, to registered delegates. Start sets the first
 * look and picks up a delegate from goDelegate; after that, NGUI sends OnPress and OnClick.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using JalriNor.Unity3d;

class ZGDfiControlButton : ZGDfiButton
{
    public ZGDfiMotion.Type buttonType;

    List<ZGDfiIButtonDelegate<ZGDfiMotion.Type>> _buttonDelegates = new List<ZGDfiIButtonDelegate<ZGDfiMotion.Type>>();

    #region Ctor & Dtor
    public ZGDfiControlButton() { }
    #endregion

    #region Unity3d Message
    protected void Start()
    {
        // With no target assigned, the first UISprite among the children is used; Start and
        // OnPress both set its sprite.
        if (target == null)
        {
            this.target = this.GetComponentInChildren<UISprite>();
        }

        this.target.spriteName = this.isLocked ? sptLocked : sptNormal;

        if (label != null)
        {
            var color = this.isLocked ? colorLblLocked : colorLblNormal;
            label.UpdateColor(color);
        }

        if (goDelegate != null)
        {
            var btnDelegate = goDelegate.TryGetScriptOfType<ZGDfiIButtonDelegate<ZGDfiMotion.Type>>();
            AddDelegate(btnDelegate);
        }
        DoStart();
    }
    #endregion

    protected virtual void DoStart() { }
    protected virtual void DoOnPress(bool isDown) { }
    protected virtual void DoOnClick() { }

    public void AddDelegate(ZGDfiIButtonDelegate<ZGDfiMotion.Type> buttonDelegate)
    {
        _buttonDelegates.Add(buttonDelegate);
    }
    public void RemoveDelegate(ZGDfiIButtonDelegate<ZGDfiMotion.Type> buttonDelegate)
    {
        _buttonDelegates.Remove(buttonDelegate);
    }

    void OnPress(bool isDown)
    {
        // Runs before the lock check, so a press on a locked button still changes the
        // pressed-controls count.
        ChangePressedControlsCount(isDown);

        if (this.isLocked)
        {
            return;
        }

            this.target.spriteName = isDown ? sptPressed : sptNormal;

            if (label != null)
            {
                var color = isDown ? colorLblPressed : colorLblNormal;
                label.UpdateColor(color);
            }

            _buttonDelegates.ForEach(xIt => xIt.OnPress(this.buttonType, isDown));

            DoOnPress(isDown);
    }
    void OnClick()
    {
        // During multi-touch the click is dropped entirely, sound included; a locked button plays
        // its locked clip but reaches no delegate.
        if (isMultiTouch)
        {
            return;
        }

        if (!isMute && !ZGDfiSoundManager.sharedInstance.soundMute)
        {
            var clip = isLocked ? audioClipLocked : audioClipNormal;
            NGUITools.PlaySound(clip, volume, pitch);
        }

        if (!isLocked)
        {
            _buttonDelegates.ForEach(xIt => xIt.OnClick(this.buttonType, this.buttonTag));
            DoOnClick();
        }
    }
}
