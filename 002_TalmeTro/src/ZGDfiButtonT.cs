/*
 * Generic lockable button that adds press and click behaviour to ZGDfiButton. It switches between
 * normal, pressed and locked sprites and label colors, plays a click sound, and forwards events
 * with its enum type to a delegate. Start finds a sprite if none is set, applies the initial look,
 * finds the delegate and then runs DoStart. Subclasses react through DoOnPress and DoOnClick,
 * which run after the delegate and only while the button is unlocked.
 */
using UnityEngine;

public class ZGDfiButtonT<TEnum> : ZGDfiButton
{
    public TEnum buttonType = default(TEnum);

    private ZGDfiIButtonDelegate<TEnum> _buttonDelegate = null;

    #region mono
    protected void Start()
    {
        // Falls back to the first UISprite on this object or its children, because the lines below
        // use target without a check.
        if (target == null)
        {
            target = gameObject.GetComponentInChildren<UISprite>();
        }
        target.spriteName = isLocked ? sptLocked : sptNormal;
        if (label != null)
        {
            var color = isLocked ? colorLblLocked : colorLblNormal;
            label.UpdateColor(color);
        }
        if (goDelegate != null)
        {
            _buttonDelegate =
                JalriNor.Unity3d.UGameObjectExt.TryGetScriptOfType<ZGDfiIButtonDelegate<TEnum>>(goDelegate);
        }

        DoStart();
    }
    #endregion

    #region properties
    public ZGDfiIButtonDelegate<TEnum> buttonDelegate { get { return _buttonDelegate; } set { _buttonDelegate = value; } }
    #endregion

    #region - delegates -
    protected virtual void DoStart() { }
    protected virtual void DoOnPress(bool isDown) { }
    protected virtual void DoOnClick() { }
    #endregion

    #region - touch handling
    private void OnPress(bool isDown)
    {
        // Called before the lock check, so both the down and the up of a press are counted even on
        // a locked button.
        ChangePressedControlsCount(isDown);

        if (!isLocked)
        {
            target.spriteName = isDown ? sptPressed : sptNormal;
            if (label != null)
            {
                var color = isDown ? colorLblPressed : colorLblNormal;
                label.UpdateColor(color);
            }
            if (_buttonDelegate != null)
            {
                _buttonDelegate.OnPress(buttonType, isDown);
            }
            DoOnPress(isDown);
        }
    }

    private void OnClick()
    {
        // Clicks that arrive while isMultiTouch is set are dropped, with no sound and no delegate
        // call.
        if (isMultiTouch)
        {
            return;
        }

        if (isMute == false && JalriNor.Skeleton.ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute == false)
        {
            // A locked button still plays audioClipLocked. The lock only skips the delegate call
            // and DoOnClick.
            var clip = isLocked == false ? audioClipNormal : audioClipLocked;
            NGUITools.PlaySound(clip, volume, pitch);
        }

        if (!isLocked)
        {
            if (_buttonDelegate != null)
            {
                _buttonDelegate.OnClick(buttonType, buttonTag);
            }
            DoOnClick();
        }
    }
    #endregion
}
