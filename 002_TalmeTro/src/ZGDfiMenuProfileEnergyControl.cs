/*
 * Shows the profile's energy as "n/6" text and a slider. It swaps the text for an infinite-energy
 * sprite when the profile has the full game privilege, and locks the add-energy button once energy
 * reaches 6. Profile observers and a purchase event drive the updates, and DoOnDestroy removes
 * them only while the managers still exist. An energy change restarts CoDoAnimation, which after
 * the widget delay sets the shown value straight to the profile's count instead of stepping it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class ZGDfiMenuProfileEnergyControl : ZGDfiAnimatedWidget
{
	private const float	progressBarLength	= 1f;
	
	private int			_energyDelta;
	private int			_curEnergyCount;

	private ZGDfiLabel	_label;
	private UISlider	_sliderEnergy;
	private Transform	_trSptEnergyInfinite;

	public ZGDfiButton				buttonEnergyAdd;
	public List<ZGDfiAction>		drivenActions;

	protected override void DoStart ()
	{
		_label = transform.Find("lbl_energy").GetComponent<ZGDfiLabel>();
		_sliderEnergy = transform.Find("slider_energy").GetComponent<UISlider>();
		_trSptEnergyInfinite = transform.Find("spt_energy_infinite");

		ZGDfiProfileManager.sharedInstance.curProfile.coreSection.AddValueObserver("energy_count", ActionEnergyCountChanged);
		ZGDfiProfileManager.sharedInstance.curProfile.coreSection.AddValueObserver("is_full_game_privilege", ActionIsFullGamePrivilegeChanged);

		curEnergyCount = ZGDfiProfileManager.sharedInstance.curProfile.energyCount;

		TryChangeSptInfinitState();
		TryChangeBtnEnergyAddState();

		ZGDfiEventDispatcher.sharedInstance.eventFullGamePrivilegePurchase += OnFullGamePrivilegePurchase;
	}

	protected override void DoOnDestroy ()
	{
		if (ZGDfiProfileManager.hasInstance && ZGDfiProfileManager.sharedInstance.hasProfile)
		{
			ZGDfiProfileManager.sharedInstance.curProfile.coreSection.RemoveValueObserver("energy_count", ActionEnergyCountChanged);
			ZGDfiProfileManager.sharedInstance.curProfile.coreSection.RemoveValueObserver("is_full_game_privilege", ActionIsFullGamePrivilegeChanged);
		}

		if (ZGDfiEventDispatcher.hasInstance)
		{
			ZGDfiEventDispatcher.sharedInstance.eventFullGamePrivilegePurchase -= OnFullGamePrivilegePurchase;
		}
	}

	private int curEnergyCount
	{
		get
		{
			return _curEnergyCount;
		}
		set
		{
			_curEnergyCount = value;
			
			// The cap of 6 is fixed here; 3 energy shows "3/6" and a slider value of 0.5.
			_label.text = string.Format("{0}/{1}", _curEnergyCount, 6);
			_sliderEnergy.sliderValue = _curEnergyCount / 6f;
		}
	}

	private IEnumerator CoDoAnimation ()
	{
		yield return new WaitForSeconds(delay);

		foreach(ZGDfiAction aIt in drivenActions)
		{
			aIt.Begin();
		}

		// Reads the profile at this point rather than the observer's value, so the count shown is
		// the one after the delay.
		curEnergyCount = ZGDfiProfileManager.sharedInstance.curProfile.energyCount;

		StopDrivenActions();
	}

	private void ActionIsFullGamePrivilegeChanged (string valueKey, object value)
	{
		TryChangeSptInfinitState();
	}

	private void ActionEnergyCountChanged (string valueKey, object value)
	{
		StopCoroutine("CoDoAnimation");
		StopDrivenActions();
		StartCoroutine("CoDoAnimation");

		// Button state updates at once, while the label waits for the animation delay.
		TryChangeBtnEnergyAddState();
	}
	
	private void StopDrivenActions ()
	{
		foreach (ZGDfiAction aIt in drivenActions)
		{
			if (aIt.isBegun)
			{
				aIt.End();
			}
		}
	}

	private void OnFullGamePrivilegePurchase ()
	{
		TryChangeSptInfinitState();
	}

	private void TryChangeSptInfinitState ()
	{
		bool	isFullGamePrivilege = ZGDfiProfileManager.sharedInstance.curProfile.isFullGamePrivilege;

		// Exactly one of the infinite sprite and the text label is visible at a time.
		_trSptEnergyInfinite.gameObject.SetActive(isFullGamePrivilege);
		_label.gameObject.SetActive(!isFullGamePrivilege);
	}

	private void TryChangeBtnEnergyAddState ()
	{
		// Locked at 6 or more, so a full bar cannot be topped up from here.
		buttonEnergyAdd.isLocked = ZGDfiProfileManager.sharedInstance.curProfile.energyCount >= 6;
	}
}
