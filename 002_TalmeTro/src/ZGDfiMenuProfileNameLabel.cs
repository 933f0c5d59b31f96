/*
 * Keeps a label showing the current profile's name. It sets the text at start, rewrites it
 * whenever the profile's name value changes and removes the observer on destroy if a profile still
 * exists.
 */
using UnityEngine;
using TalmeTro;

[RequireComponent (typeof (ZGDfiLabel))]
public class ZGDfiMenuProfileNameLabel : MonoBehaviour
{
	private ZGDfiLabel _label;
	
	public void Start ()
	{
		_label = GetComponent<ZGDfiLabel>();
		
		ZGDfiProfileManager.sharedInstance.curProfile.coreSection.AddValueObserver("name", ActionPlayerNameChanged);
		
		SetPlayerName(ZGDfiProfileManager.sharedInstance.curProfile.name);
	}

	public void OnDestroy ()
	{
		if (ZGDfiProfileManager.hasInstance && ZGDfiProfileManager.sharedInstance.hasProfile)
		{
			ZGDfiProfileManager.sharedInstance.curProfile.coreSection.RemoveValueObserver("name", ActionPlayerNameChanged);
		}
	}
	
	private void SetPlayerName (string playerName)
	{
		_label.text = string.Format("{0}", playerName);	
	}

	private void ActionPlayerNameChanged (string valueKey, object value)
	{
		// Observer values arrive as object and are cast to string.
		string	playerName = (string)value;
		SetPlayerName(playerName);
	}
}
