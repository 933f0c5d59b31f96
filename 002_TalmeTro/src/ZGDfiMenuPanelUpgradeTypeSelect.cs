/*
 * Drives a radio group of upgrade-type triggers and reports the chosen type to a delegate found on
 * goUpgradeTypeSelectDelegate in Awake. The group asks OnTrySelectTriggerView before selecting and
 * calls OnDidRadioGroupChangeSelection afterwards. SelectUpgradeType and DeselectAll drive the
 * same group from code.
 */
using UnityEngine;

using JalriNor.Unity3d;

class ZGDfiMenuPanelUpgradeTypeSelect : MonoBehaviour
, ZGDfiIRadioGroupDelegate
{
	public GameObject						goUpgradeTypeSelectDelegate;

	private ZGDfiRadioGroup					_radioGroup;
	private ZGDfiIMenuPanelUpgradeTypeSelectDelegate	_upgradeTypeSelectDelegate;

	private ZGDfiMenuUpgradeType			_upgradeType = ZGDfiMenuUpgradeType.None;
	
	public void Awake()
	{
		_upgradeTypeSelectDelegate = goUpgradeTypeSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelUpgradeTypeSelectDelegate>();
		_radioGroup = GetComponent<ZGDfiRadioGroup>();
	}
	
	public void SelectUpgradeType(ZGDfiMenuUpgradeType upgradeType)
	{
		// Stays -1 when no trigger has the requested type, and that -1 is passed on to the group
		// as is.
		int		index = -1;
		for (int i = 0; i < _radioGroup.triggers.Length; i++)
		{
			ZGDfiTriggerView	item = _radioGroup.triggers[i];
			ZGDfiMenuPanelUpgradeTypeSelectTriggerView	v = item as ZGDfiMenuPanelUpgradeTypeSelectTriggerView;
			if (v.triggerType == upgradeType)
			{
				index = i;
				break;
			}
		}
		_radioGroup.SelectTriggerViewAtIndex(index);
	}
	
	public void DeselectAll()
	{
		_radioGroup.DeselectAll();
	}
	
	#region ZGDfiIRadioGroupDelegate
	public void OnTrySelectTriggerView (ZGDfiRadioGroup radioGroup, int index, out bool shouldBeSelected)
	{
		ZGDfiMenuPanelUpgradeTypeSelectTriggerView	stv = radioGroup.triggers[index] as ZGDfiMenuPanelUpgradeTypeSelectTriggerView;
		// None and Gear triggers are refused, so the delegate is never told about them.
		shouldBeSelected = (stv.triggerType != ZGDfiMenuUpgradeType.None) && (stv.triggerType != ZGDfiMenuUpgradeType.Gear);
	}

	public void OnDidRadioGroupChangeSelection (ZGDfiRadioGroup radioGroup)
	{
		if (radioGroup.selectedTriggerView != null)
		{
			ZGDfiMenuPanelUpgradeTypeSelectTriggerView stv =
				radioGroup.selectedTriggerView as
				ZGDfiMenuPanelUpgradeTypeSelectTriggerView;
			
			// Only a change of type reaches the delegate. Clearing the selection resets
			// _upgradeType to None, so picking the same type again after a deselect notifies the
			// delegate anew.
			if (_upgradeType != stv.triggerType)
			{
				_upgradeType = stv.triggerType;
				_upgradeTypeSelectDelegate.HandleUpgradeTypeSelect(_upgradeType);
			}
		}
		else
		{
			_upgradeType = ZGDfiMenuUpgradeType.None;
		}
	}
	#endregion
}
