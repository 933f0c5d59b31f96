/*
 * Runs the top info panel. It routes its buttons to the bank, the options, the rename popup or an
 * energy purchase. It keeps two profile process labels in step with the profile and locks the
 * options button on the character unlock screen. DoStart fetches the purchase factory, marks the
 * panel active and subscribes to dispatcher events that DoOnDestroy removes again. Show and hide
 * turn observation of the process labels on and off, and process begin or end events refresh them.
 */
using UnityEngine;

using System.Collections;

using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.Model;

using TalmeTro;

using PlayerIOClient;

internal class ZGDfiMenuPanelInfoController : ZGDfiMenuPanelBaseController, ZGDfiIButtonDelegate<ZGDfiMenuPanelInfoBtn.BtnType>
{
	private const int	buttonIndexCancelEnergyFill	= 0;
	private const int	buttonIndexOkEnergyFill		= 1;

	public ZGDfiButton					btnOptions;
	public ZGDfiLabelProfileProcess		lblEnergyAccumProfileProcess;
	public ZGDfiLabelProfileProcess		lblDoubleXpProfileProcess;

	private ZGDfiMenuPanelPositionController	_panelPositionController;
	private ZGDfiMenuJobPurchaseFactory			_jobPurchaseFactory;

	public override ZGDfiMenuPanelType panelType { get { return ZGDfiMenuPanelType.Info; } }
	/// <summary>
	/// Fetched on first use and then cached; both anchor offsets read their positions from it.
	/// </summary>
	private ZGDfiMenuPanelPositionController panelPositionController
	{
		get
		{
			if (_panelPositionController == null)
			{
				_panelPositionController = GetComponent<ZGDfiMenuPanelPositionController>();
			}

			return _panelPositionController;
		}
	}

	protected override Vector3 anchorOffsetActive	{ get { return panelPositionController.GetPositionActive(); } }
	protected override Vector3 anchorOffsetPassive	{ get { return panelPositionController.GetPositionPassive(); } }

	protected override void DoStart ()
	{
		// Found by scene object name on each start; the energy purchase job needs this factory.
		_jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();

		menuController.ChangePanelState(panelType, true);

		ZGDfiEventDispatcher.sharedInstance.eventProfileProcessBegin += OnProfileProcessBegin;
		ZGDfiEventDispatcher.sharedInstance.eventProfileProcessEnd += OnProfileProcessEnd;
		ZGDfiEventDispatcher.sharedInstance.eventMenuScreenStart += OnMenuScreenStart;
	}

	protected override void DoOnDestroy ()
	{
		// Unsubscribes only while a dispatcher instance exists, so teardown does not touch a
		// missing one.
		if (ZGDfiEventDispatcher.hasInstance)
		{
			ZGDfiEventDispatcher.sharedInstance.eventProfileProcessBegin -= OnProfileProcessBegin;
			ZGDfiEventDispatcher.sharedInstance.eventProfileProcessEnd -= OnProfileProcessEnd;
			ZGDfiEventDispatcher.sharedInstance.eventMenuScreenStart -= OnMenuScreenStart;
		}
	}

	protected override void	DoShow (object context)
	{
		UpdateDoubleXpAndEnergyAccupProcessControls(/* shouldObserve = */ true);
	}

	protected override void DoHide ()
	{
		UpdateDoubleXpAndEnergyAccupProcessControls(/* shouldObserve = */ false);
	}

	private IEnumerator	CoEnergyFill ()
	{
		// Opens the energy purchase alert only when energy is below 6, the same cap the energy
		// control uses; at 6 the coroutine ends at once.
		if (ZGDfiProfileManager.sharedInstance.curProfile.energyCount < 6)
		{
			ZGDfiMenuJobShowAlertEnergyFill	jobPurchaseEnergy = new ZGDfiMenuJobShowAlertEnergyFill (_jobPurchaseFactory, false);
			jobPurchaseEnergy.Begin();

			// Waits for the alert job to finish, so the coroutine lasts as long as the popup.
			while (!jobPurchaseEnergy.isFetched)
			{
				yield return null;
			}
		}
	}

	private void UpdateDoubleXpAndEnergyAccupProcessControls (bool shouldObserve)
	{
		// Both labels are refreshed together, keyed by the profile process names they show.
		ZGDfiMenuUtility.UpdateProcessControl(lblEnergyAccumProfileProcess, "processs_energy_accum", shouldObserve);
		ZGDfiMenuUtility.UpdateProcessControl(lblDoubleXpProfileProcess, "boosting_xp", shouldObserve);
	}

	private void	OnProfileProcessBegin (ZProfileProcess profileProcess)
	{
		UpdateDoubleXpAndEnergyAccupProcessControls(/* shouldObserve = */ true);
	}

	/// <summary>
	/// Both begin and end pass true, whether or not the panel is currently shown.
	/// </summary>
	private void	OnProfileProcessEnd (ZProfileProcess profileProcess)
	{
		UpdateDoubleXpAndEnergyAccupProcessControls(/* shouldObserve = */ true);
	}

	private void	OnMenuScreenStart (ZGDfiMenuScreenType menuScreenType)
	{
		// Options stays locked only while the character unlock screen is active; any other screen
		// start unlocks it.
		btnOptions.isLocked = (menuScreenType == ZGDfiMenuScreenType.CharacterUnlock);
	}

	// ZGDfiIButtonDelegate<ZGDfiMenuPanelInfoBtn.BtnType> impl
	
	public void		OnClick (ZGDfiMenuPanelInfoBtn.BtnType buttonType, object buttonTag)
	{
		// Bank and Options navigate forward, and PlayerRename opens the rename popup. EnergyAdd
		// runs the purchase coroutine on this object, so Unity stops it if the object is disabled
		// or destroyed.
		switch (buttonType)
		{
			case ZGDfiMenuPanelInfoBtn.BtnType.GoToBank:
				menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Bank, null);
				return;

			case ZGDfiMenuPanelInfoBtn.BtnType.PlayerRename:
				ZGDfiAlertView.CreateAndShowPlayerRenamePopup(null, true);
				return;

			case ZGDfiMenuPanelInfoBtn.BtnType.EnergyAdd:
				StartCoroutine(CoEnergyFill());
				return;
				
			case ZGDfiMenuPanelInfoBtn.BtnType.Options:
				menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Options, null);
				return;

			default:
				return;
		}		
	}

	public void		OnPress (ZGDfiMenuPanelInfoBtn.BtnType buttonType, bool isPressed)
	{
	}
}
