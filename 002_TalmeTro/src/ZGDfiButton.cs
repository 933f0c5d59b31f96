/*
 * Lockable UI button base that keeps its sprite and label color in step with the lock state and
 * raises eventLockChange when that state changes. Subclasses handle press, click and sound, using
 * the sprite names, colors and audio settings declared here.
 */
using System;
using UnityEngine;

public class ZGDfiButton : ZGDfiUiControl
{
    public GameObject goDelegate = null;
    public Color colorLblNormal = Color.white;
    public Color colorLblPressed = Color.white;
    public Color colorLblLocked = Color.white;
    public string buttonTag;
    public UISprite target;
    public string sptNormal;
    public string sptPressed;
    public string sptLocked;
    public ZGDfiLabel label;
    public AudioClip audioClipNormal;
    public AudioClip audioClipLocked;
    public bool isMute = false;
    public float volume = 1f;
    public float pitch = 1f;

    [SerializeField]
    private bool _isLocked = false;

    #region unity properties
    public override bool isLocked
    {
        get { return _isLocked; }
        set
        {
            // Only a real change updates the visuals and raises the event, so setting the same
            // value twice fires once. target must already be assigned, because the setter writes
            // to it without a check.
            if (_isLocked != value)
            {
                _isLocked = value;
                target.spriteName = isLocked ? sptLocked : sptNormal;
                if (label != null)
                {
                    var color = _isLocked ? colorLblLocked : colorLblNormal;
                    label.UpdateColor(color);
                }
                eventLockChange(value);
            }
        }
    }
    #endregion

    #region events
    /// <summary>
    /// Starts as an empty lambda so the setter can invoke it without a null check. Listeners attach
    /// with +=.
    /// </summary>
    public Action<bool> eventLockChange = a => { };
    #endregion
}
