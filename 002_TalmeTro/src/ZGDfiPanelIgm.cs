/*
 * Toggles the shared sound manager's music and sound mute flags from the menu buttons. Each
 * button's label shows the current state through localized text. Start reads the initial flags,
 * and every click flips one flag and then relabels from the new value.
 */
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiPanelIgm : MonoBehaviour, ZGDfiIButtonDelegate<ZGDfiSoundViewBtn.BtnType> {
	public ZGDfiSoundViewBtn	btnMusic;
	public ZGDfiSoundViewBtn	btnSound;
	public ZGDfiIgmBtn		btnExit;
	private ZGDfiLabel	_lblMusic;
	private ZGDfiLabel	_lblSound;
	/// <summary>
	/// Localization keys for the ON and OFF labels of each button.
	/// </summary>
	private string	soundOnKey		= "igm_sound_on";
	private string	textSoundOnDefault	= "Sound: ON";
	private string	soundOffKey		= "igm_sound_off";
	private string	textSoundOffDefault	= "Sound: OFF";
	private string	musicOnKey		= "igm_music_on";
	private string	textMusicOnDefault	= "Music: ON";
	private string	musicOffKey		= "igm_music_off";
	private string	textMusicOffDefault	= "Music: OFF";

	private void Start() {
		// Each button needs a direct child named "label" that holds a ZGDfiLabel.
		Transform trLabel = btnMusic.transform.Find("label");
		_lblMusic = trLabel.GetComponent<ZGDfiLabel>();

		Transform trLabel2 = btnSound.transform.Find("label");
		_lblSound = trLabel2.GetComponent<ZGDfiLabel>();

		ZGDfiLocalizedString s1 =
			GetString(
				ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute,
				musicOnKey,
				textMusicOnDefault,
				musicOffKey,
				textMusicOffDefault
			)
		;
		_lblMusic.SetLocalizedText(s1);

		ZGDfiLocalizedString s2 =
			GetString(
				ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute,
				soundOnKey,
				textSoundOnDefault,
				soundOffKey,
				textSoundOffDefault
				)
			;
		_lblSound.SetLocalizedText(s2);
	}

	public void OnClick(ZGDfiSoundViewBtn.BtnType buttonType, object buttonTag) {
		switch (buttonType) {
			case ZGDfiSoundViewBtn.BtnType.Sound: {
				// The flag flips first, so the label built below shows the new state: muting shows
				// the OFF text.
				ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute = !ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute;
				ZGDfiLocalizedString s =
					GetString(
						ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute,
						soundOnKey,
						textSoundOnDefault,
						soundOffKey,
						textSoundOffDefault
					)
				;
				_lblSound.SetLocalizedText(s);
			} break;
			case ZGDfiSoundViewBtn.BtnType.Music: {
				// Same flip-then-relabel order as for sound.
				ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute = !ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute;
				ZGDfiLocalizedString s =
					GetString(
						ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute,
						musicOnKey,
						textMusicOnDefault,
						musicOffKey,
						textMusicOffDefault
					)
				;
				_lblMusic.SetLocalizedText(s);
			} break;

		default: break;
		}
	}

	private static ZGDfiLocalizedString GetString(bool isMute, string keyOn, string textDefaultOn, string keyOff, string textDefaultOff) {
		// Muted picks the OFF key and unmuted the ON key; the text is looked up through
		// ZLocUtility.
		return isMute ? TalmeTro.ZLocUtility.String(keyOff) : TalmeTro.ZLocUtility.String(keyOn);
	}

	/// <summary>
	/// Empty, since only clicks are handled, but the button delegate interface requires it.
	/// </summary>
	public void OnPress(ZGDfiSoundViewBtn.BtnType buttonType, bool isPressed) {
	}
}
