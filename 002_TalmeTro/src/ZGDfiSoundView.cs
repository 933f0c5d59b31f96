/*
 * Two NGUI checkboxes for music and sound, where checked means not muted. Start copies the shared
 * sound manager's mute flags into them, and a click on either button writes the inverse of its
 * checkbox back to the manager.
 */
using UnityEngine;
using JalriNor.Skeleton;

internal class ZGDfiSoundView : MonoBehaviour, ZGDfiIButtonDelegate<ZGDfiSoundViewBtn.BtnType> {
	public UICheckbox checkMusic;
	public UICheckbox checkSound;

    // Init val
    private void Start() {
        checkMusic.isChecked = !ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute;
        checkSound.isChecked = !ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute;
    }

    #region ZGDfiIButtonDelegate implementation
    public void OnClick(ZGDfiSoundViewBtn.BtnType buttonType, object buttonTag) {
        switch (buttonType) {
            case ZGDfiSoundViewBtn.BtnType.Sound:
                // The value is read from the checkbox at click time, so the manager follows what
                // the checkbox shows.
                ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute = !checkSound.isChecked;
                break;
            case ZGDfiSoundViewBtn.BtnType.Music:
                ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute = !checkMusic.isChecked;
                break;
        }
    }
    public void OnPress(ZGDfiSoundViewBtn.BtnType buttonType, bool isPressed) {
    }
    #endregion
}
