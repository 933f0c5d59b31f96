/*
 * Listens to a radio group of medium-type buttons and reports the chosen type to a delegate. Awake
 * resolves that delegate from goMenuMediumTypeSelectDelegate and takes the radio group from this
 * object. A selection change is forwarded only when its type differs from the last one reported.
 * Deselecting everything resets the remembered type to None without notifying anyone, so choosing
 * the same type again afterwards is reported again.
 */
using UnityEngine;
using JalriNor.Unity3d;

class ZGDfiMenuPanelMediumTypeSelect
	: MonoBehaviour, ZGDfiIRadioGroupDelegate
{
	public GameObject goMenuMediumTypeSelectDelegate;

	private ZGDfiRadioGroup _radioGroup;
	private ZGDfiIMenuPanelMenuMediumTypeSelectDelegate _mediumTypeSelectDelegate;

	private ZGDfiMenuMediumType _settingsType = ZGDfiMenuMediumType.None;
	
	public void Awake()
	{
		_mediumTypeSelectDelegate = goMenuMediumTypeSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelMenuMediumTypeSelectDelegate>();
		
		_radioGroup = GetComponent<ZGDfiRadioGroup>();
	}
	
	public ZGDfiMenuMediumType selectedSettingsType
	{
		get
		{
			var ffSelectedSettingsType = ZGDfiMenuMediumType.None;
			// With nothing selected this returns None.
			if(_radioGroup.selectedTriggerView != null)
			{
				var featureSelectedSettingsTypeRadioButton = _radioGroup.selectedTriggerView as ZGDfiMenuPanelMenuMediumTypeSelectTriggerView;
				ffSelectedSettingsType = featureSelectedSettingsTypeRadioButton.triggerType;
			}
			return ffSelectedSettingsType;
		}
	}
	
	public void DeselectAll()
	{
		_radioGroup.DeselectAll();
	}
	
	public void OnTrySelectTriggerView(ZGDfiRadioGroup radioGroup, int index, out bool shouldBeSelected)
	{
		var item = radioGroup.triggers[index] as ZGDfiMenuPanelMenuMediumTypeSelectTriggerView;
		// Every attempted selection is allowed.
		shouldBeSelected = true;
	}
	
	public void OnDidRadioGroupChangeSelection(ZGDfiRadioGroup radioGroup)
	{
		if(radioGroup.selectedTriggerView != null)
		{
			var item = radioGroup.selectedTriggerView as ZGDfiMenuPanelMenuMediumTypeSelectTriggerView;
			// Re-selecting the already reported type does not notify the delegate again.
			if(_settingsType != item.triggerType)
			{
				_settingsType = item.triggerType;
				_mediumTypeSelectDelegate.HandleMenuMediumTypeSelect(_settingsType);
			}
		}
		else
		{
			_settingsType = ZGDfiMenuMediumType.None;
		}
	}
}
