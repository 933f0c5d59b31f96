/*
 * Same selection bridge as the friend manage-type selector, but for leader types. The delegate
 * comes from goFriendManageTypeSelectDelegate in Awake, and None triggers are refused.
 * HandleLeaderTypeSelect is called only when the selected type differs from the last one reported.
 * Awake must run first.
 */
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelLeaderTypeSelect : MonoBehaviour, ZGDfiIRadioGroupDelegate
{
	public GameObject goFriendManageTypeSelectDelegate;
	
	private ZGDfiRadioGroup _radioGroup;
	private ZGDfiIMenuPanelLeaderTypeSelectDelegate _leaderTypeSelectDelegate;
	/// <summary>
	/// Last leader type sent to the delegate. It is reset to None when the selection is cleared.
	/// </summary>
	private ZGDfiMenuLeaderType _friendManageType = ZGDfiMenuLeaderType.None;
	
	public void Awake()
	{
		_leaderTypeSelectDelegate = goFriendManageTypeSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelLeaderTypeSelectDelegate>();
		_radioGroup = GetComponent<ZGDfiRadioGroup>();
	}
	
	public void SelectLeaderType(ZGDfiMenuLeaderType friendManageType)
	{
		// Scans the triggers for a matching triggerType. With [Global, Friend], Friend selects
		// index 1, and a missing type passes -1.
		int indexToSelect = -1;
		for(int i = 0; i < _radioGroup.triggers.Length; ++i)
		{
			ZGDfiTriggerView trigger = _radioGroup.triggers[i];
			ZGDfiMenuPanelLeaderTypeSelectTriggerView manageSelectType = trigger as ZGDfiMenuPanelLeaderTypeSelectTriggerView;
			if(manageSelectType.triggerType == friendManageType)
			{
				indexToSelect = i;
				break;
			}
		}
		
		_radioGroup.SelectTriggerViewAtIndex(indexToSelect);
	}
	
	public void DeselectAll()
	{
		_radioGroup.DeselectAll();
	}
	
	public void OnTrySelectTriggerView(ZGDfiRadioGroup radioGroup, int index, out bool shouldBeSelected)
	{
		ZGDfiMenuPanelLeaderTypeSelectTriggerView trigger = radioGroup.triggers[index] as ZGDfiMenuPanelLeaderTypeSelectTriggerView;
		// Refuses selection of a None trigger.
		shouldBeSelected = trigger.triggerType!=ZGDfiMenuLeaderType.None;
	}
	
	public void OnDidRadioGroupChangeSelection(ZGDfiRadioGroup radioGroup)
	{
		if (radioGroup.selectedTriggerView != null)
		{
			ZGDfiMenuPanelLeaderTypeSelectTriggerView friendType = radioGroup.selectedTriggerView as ZGDfiMenuPanelLeaderTypeSelectTriggerView;
			if (_friendManageType!=friendType.triggerType) {
				_friendManageType = friendType.triggerType;
				_leaderTypeSelectDelegate.HandleLeaderTypeSelect(_friendManageType);
			}
		}
		else
		{
			// Resetting without notifying lets reselecting the same type reach the delegate again.
			_friendManageType = ZGDfiMenuLeaderType.None;
		}
	}
}
