using JalriNor.Skeleton;

/// <summary>
/// The player's sound and music switches, kept in the app variables; a change is told through
/// the dispatcher's mute events.
/// </summary>
public class ZGDfiSoundManager : ZScriptGlob<ZGDfiSoundManager>
{
	public bool soundMute
	{
		get { return ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isSoundMute; }
		set
		{
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isSoundMute = value;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSoundEffectsMute(value);
		}
	}

	public bool musicMute
	{
		get { return ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isMusicMute; }
		set
		{
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isMusicMute = value;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSoundMusicMute(value);
		}
	}
}
