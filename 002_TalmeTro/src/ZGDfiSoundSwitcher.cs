using JalriNor.Skeleton;
using UnityEngine;

/// <summary>
/// Mutes the audio sources of its object with the sound switch (isSoundEffect) or the music switch,
/// and follows later changes of that switch.
/// </summary>
public class ZGDfiSoundSwitcher : MonoBehaviour
{
	public bool isSoundEffect;

	void Start()
	{
		if (isSoundEffect) {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSoundEffectsMute += OnMute;
			OnMute(ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute);
		} else {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSoundMusicMute += OnMute;
			OnMute(ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.musicMute);
		}
	}

	void OnDestroy()
	{
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSoundEffectsMute -= OnMute;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSoundMusicMute -= OnMute;
		}
	}

	void OnMute(bool isMute)
	{
		foreach (AudioSource audioSource in GetComponents<AudioSource>()) {
			audioSource.mute = isMute;
		}
	}
}
