/*
 * Connects a radio group of typed trigger views to a manage-type delegate. Awake looks the
 * delegate up on goFriendManageTypeSelectDelegate. Selections are made by type, None triggers are
 * refused, and only real changes of type are forwarded. Awake must run before any other call,
 * since it fills both private references.
 */
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelFriendManageTypeSelect : MonoBehaviour, ZGDfiIRadioGroupDelegate
{
	public GameObject goFriendManageTypeSelectDelegate;
	
	private ZGDfiRadioGroup _radioGroup;
	private ZGDfiIMenuPanelFriendTypeSelectDelegate _friendManageTypeSelectDelegate;
	/// <summary>
	/// Last type reported to the delegate. It is compared on each selection change so that repeats
	/// are not sent.
	/// </summary>
	private ZGDfiMenuFriendManageType _friendManageType = ZGDfiMenuFriendManageType.None;
	
	public void Awake()
	{
		_friendManageTypeSelectDelegate = goFriendManageTypeSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelFriendTypeSelectDelegate>();
		_radioGroup = GetComponent<ZGDfiRadioGroup>();
	}
	
	public void SelectFriendManageType(ZGDfiMenuFriendManageType friendManageType)
	{
		// Linear search by triggerType. With triggers [None, FrightFight, Request], Request
		// selects index 2, and -1 is passed on when no trigger carries the type.
		int indexToSelect = -1;
		for(int i = 0; i < _radioGroup.triggers.Length; ++i)
		{
			ZGDfiTriggerView trigger = _radioGroup.triggers[i];
			ZGDfiMenuPanelFriendManageTypeSelectTriggerView manageSelectType = trigger as ZGDfiMenuPanelFriendManageTypeSelectTriggerView;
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
		ZGDfiMenuPanelFriendManageTypeSelectTriggerView trigger = radioGroup.triggers[index] as ZGDfiMenuPanelFriendManageTypeSelectTriggerView;
		// Vetoes selection of a trigger whose type is None.
		shouldBeSelected = trigger.triggerType!=ZGDfiMenuFriendManageType.None;
	}
	
	public void OnDidRadioGroupChangeSelection(ZGDfiRadioGroup radioGroup)
	{
		if (radioGroup.selectedTriggerView != null)
		{
			ZGDfiMenuPanelFriendManageTypeSelectTriggerView friendType = radioGroup.selectedTriggerView as ZGDfiMenuPanelFriendManageTypeSelectTriggerView;
			if (_friendManageType!=friendType.triggerType) {
				_friendManageType = friendType.triggerType;
				_friendManageTypeSelectDelegate.HandleFriendManageTypeSelect(_friendManageType);
			}
		}
		else
		{
			// Clearing to None without notifying lets a later selection of the same type count as
			// a change.
			_friendManageType = ZGDfiMenuFriendManageType.None;
		}
	}
}
