/*
 * Controls the trait panel for one character type, which must be set before the panel is shown.
 * Showing the panel reloads the upgrade and manage sub-panels and the trait-point label from the
 * current profile. An upgrade is written to the profile and saved, then everything reloads. A
 * reset is checked first and either refused with an error alert or run as a premium purchase job.
 * DoStart takes the job factory from the "!context" object, and the job reloads the panel only
 * when it succeeds.
 */
using System.Collections;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.Model;
using FF;
using UnityEngine;
using NorroRel;
using TalmeTro;

class ZGDfiMenuPanelTraitUpgradeController
	: ZGDfiMenuPanelBaseController,
	ZGDfiIMenuPanelTraitManageDelegate,
	ZGDfiIMenuPanelTraitUpgradeDelegate
{
	private const int buttonIndexCancelAbolish = 0;
	private const int buttonIndexOkAbolish = 1;
	
	private const int buttonIndexCancelForceUpgrade = 0;
	private const int buttonIndexOkForceUpgrade = 1;
	
	/// <summary>
	/// Button indices for the not-enough-coins alert: 0 cancels and 1 opens the Bank screen.
	/// </summary>
	private const int _buttonIndexCancelNotEnoughCoins = 0;
	private const int _buttonIndexGoToBankNotEnoughCoins = 1;

	public ZGDfiMenuPanelTraitUpgrade panelTraitUpgrade;
	public ZGDfiMenuPanelTraitManage panelTraitManage;
	public AudioSource soundPurchaseComplete;

	public ZGDfiLabel labelTraitPoint;
	
	private ZGDfiMenuCharacterType _characterType = ZGDfiMenuCharacterType.None;
	
	private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;

	public ZGDfiMenuCharacterType characterType
	{
		get
		{
			return _characterType;
		}
		set
		{
			_characterType = value;
		}
	}
	
	public override ZGDfiMenuPanelType panelType
	{
		get
		{
			return ZGDfiMenuPanelType.Trait;
		}
	}

	protected override Vector3 anchorOffsetActive
	{
		get
		{
			return new Vector2(-0.055f, -0.6f);
		}
	}
	
	protected override Vector3 anchorOffsetPassive
	{
		get
		{
			// While passive, the panel sits 55 anchor units left of its active anchor.
			return new Vector2(-0.055f - 55f, -0.6f);
		}
	}
	
	protected override Vector3 localPosActive
	{
		get
		{
			return new Vector3(-164f, 150f);
		}
	}
	
	protected override Vector3 localPosPassive
	{
		get
		{
			// Passive local position is 10000 units left of active, for example (-10164, 150)
			// against (-164, 150).
			return new Vector3(-164f - 10000f, 150);
		}
	}
	
	protected override void DoStart()
	{
		// A GameObject named "!context" holding the purchase factory must exist when the panel
		// starts.
		_jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
	}
	
	protected override void DoShow(object context)
	{
		ReloadData();
	}
	
	protected override void DoHide()
	{
	}
	
	public void ReloadData()
	{
		panelTraitUpgrade.ReloadData(_characterType);
		panelTraitManage.ReloadData(_characterType);

		SetLblTraitPoint();
	}
	
	private static void DoNotEnoughCoinsClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex)
	{
		switch (buttonIndex)
		{
		case _buttonIndexCancelNotEnoughCoins:
			break;
			
		case _buttonIndexGoToBankNotEnoughCoins:
		{
			var gfMenuController = ZScriptController<ZGDfiMenuController>.Find();
			gfMenuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Bank, null);
		}
			break;
			
		default:
			break;
		}
	}

	private IEnumerator CoResetTrait()
	{
		var gpCharacterType = ZGDfiMenuCharacterTypeExt.ToGpCharacterType(_characterType);
		var jobPurchaseTraitReset = _jobPurchaseFactory.CreateJobPurchaseTraitResetPremium(gpCharacterType, "Panel_Trait");
		jobPurchaseTraitReset.Begin();
		// Polls once per frame until the purchase job has an answer.
		while(!jobPurchaseTraitReset.isFetched)
		{
			yield return null;
		}
		
		// On failure nothing is reloaded and the panel keeps its current values.
		if (jobPurchaseTraitReset.isSuccessful)
		{
			ReloadData();
		}
	}
	
	private void SetLblTraitPoint()
	{
		var gpCharacterType = _characterType.ToGpCharacterType();
		var traitPoint = ZGDfiProfileManager.sharedInstance.curProfile.GetTraitPoints(gpCharacterType);
		labelTraitPoint.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("menu_upgrade_trait_point", traitPoint));
	}

	public void HandleTraitUpgrade(ZGDfiMenuTraitType traitType)
	{
		var grade = ZGDfiMenuPanelTraitUtility.GetTraitGrade(_characterType, traitType);
		// The profile is saved right after the upgrade, then ReloadData refreshes grades, button
		// visibility and the point label.
		ZGDfiProfileManager.sharedInstance.curProfile.UpgradeTrait(_characterType.ToGpCharacterType(), traitType.ToGpTraitType());
		ZGDfiProfileManager.sharedInstance.Save();
		ReloadData();
	}
	
	public void HandleTraitReset()
	{
		//can not reset trait
		var traitUsedPoints = ZGDfiProfileManager.sharedInstance.curProfile.GetTraitPoints(_characterType.ToGpCharacterType());
		var usedTraitPoints = ZGDfiProfileManager.sharedInstance.curProfile.GetUsedTraitPointsCount(_characterType.ToGpCharacterType());
		var level = ZGDfiProfileManager.sharedInstance.curProfile.GetLevel(_characterType.ToGpCharacterType());
		// Reset is refused when the profile's trait-point count equals the character's level, or
		// when no points are used. For example, level 5 with 5 points, or 0 used points, shows the
		// error alert.
		if(traitUsedPoints == level || usedTraitPoints == 0)
		{
			ZGDfiAlertView.CreateAndShow(
			                             TalmeTro.ZLocUtility.String("alert_view_title_error"),
			                             TalmeTro.ZLocUtility.String("alert_view_message_trait_reset_impossible"),
			                             null, //no delegate
			                             -1,
			                             true,
			                             TalmeTro.ZLocUtility.String("menu_btn_ok"));
		}else{
			// Otherwise the paid reset runs asynchronously and reloads the panel on success.
			StartCoroutine(CoResetTrait());
		}
	}
}
