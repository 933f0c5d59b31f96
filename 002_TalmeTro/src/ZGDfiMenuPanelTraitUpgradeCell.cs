/*
 * A table row for one trait. It shows the trait's localized name, its grade for the given
 * character, and an improve button that appears only while that character has unspent trait
 * points. The Info button opens an alert with the trait's full name and description. The Improve
 * button passes this cell's trait type to the delegate found on goTraitImproveDelegate. DoAwake
 * finds the labels and button, so SetDataTrait must come after it.
 */
using FF;
using UnityEngine;
using NorroRel;
using TalmeTro;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiMenuPanelTraitUpgradeCell
	: ZGDfiTableViewCell,
	ZGDfiIButtonDelegate<ZGDfiMenuPanelTraitUpgradeCellBtn.BtnType>
{
	public GameObject goTraitImproveDelegate;
	
	/// <summary>
	/// Set in the inspector; decides which trait this row shows and sends on Improve.
	/// </summary>
	[SerializeField]
	private ZGDfiMenuTraitType _traitType;
	
	[SerializeField]
	private Color _colorDefault = Color.white;
	
	[SerializeField]
	private Color _colorUpgrading = Color.red;
	
	private ZGDfiIMenuPanelTraitUpgradeDelegate _traitUpgradeDelegate;
	private ZGDfiLabel _lblName;
	private ZGDfiLabel _lblGrade;
	private ZGDfiMenuDataStorageTrait.DataTrait _dataTrait;

	private ZGDfiButton _btnImprove;

	public ZGDfiMenuTraitType traitType
	{
		get
		{
			return _traitType;
		}
	}

	protected override void DoAwake()
	{
		_traitUpgradeDelegate = goTraitImproveDelegate.TryGetScriptOfType<ZGDfiIMenuPanelTraitUpgradeDelegate>();
		
		var contInfo = transform.Find("container_info");
		var lblNameTr = contInfo.Find("label_name");
		_lblName = lblNameTr.GetComponent<ZGDfiLabel>();
		
		var contImprove = transform.Find("container_improve");
		var lblGradeTr = contImprove.Find("label_grade");
		_lblGrade = lblGradeTr.GetComponent<ZGDfiLabel>();
		
		var btnImproveTr = contImprove.Find("btn_improve");
		_btnImprove = btnImproveTr.GetComponent<ZGDfiButton>();
		
		// The name label starts in the default color.
		_lblName.UpdateColor(_colorDefault);
	}
	
	public void SetDataTrait(ZGDfiMenuDataStorageTrait.DataTrait dataTrait, ZGDfiMenuCharacterType characterType)
	{
		_dataTrait = dataTrait;

		// With no character selected the grade stays 0.
		var traitGrade = GetTraitGrade(characterType);
		_lblName.SetLocalizedText(TalmeTro.ZLocUtility.String(dataTrait.GetValue<string>(ZDataKey.traitNameKey)));
		_lblGrade.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("common_format_string", traitGrade));

		var shouldShowBtnUpgrade = ShouldShowBtnUpgrade(characterType);
		// The button is locked and also hidden whenever upgrading is not possible.
		ChangeBtnImproveState(shouldShowBtnUpgrade);
		
		SetLblNameColor(characterType);
	}
	
	private void ChangeBtnImproveState(bool isEnabled)
	{
		// Locking as well as deactivating keeps the button from firing while hidden.
		_btnImprove.isLocked = !isEnabled;
		
		_btnImprove.gameObject.SetActive(isEnabled);
	}
	
	private int GetTraitGrade(ZGDfiMenuCharacterType characterType)
	{
		var traitGrade = 0;
		if (characterType != ZGDfiMenuCharacterType.None)
		{
			traitGrade = ZGDfiMenuPanelTraitUtility.GetTraitGrade(characterType, traitType);
		}
		return traitGrade;
	}
	
	private static bool ShouldShowBtnUpgrade(ZGDfiMenuCharacterType characterType)
	{
		bool isEnabled = false;
		if (characterType != ZGDfiMenuCharacterType.None)
		{
			// Enabled when the profile's trait-point count for this character is above zero. For
			// example, 2 points shows the button and 0 hides it.
			var ffTotalTrait = ZGDfiProfileManager.sharedInstance.curProfile.GetTraitPoints(characterType.ToGpCharacterType()) > 0;
			var featureTotalTrait = ffTotalTrait;
			isEnabled = featureTotalTrait;
		}
		return isEnabled;
	}
	
	private void SetLblNameColor(ZGDfiMenuCharacterType characterType)
	{		
		// The name is set to the default color for every character type.
		var color = _colorDefault;
		_lblName.UpdateColor(color);
	}

	public void OnClick(ZGDfiMenuPanelTraitUpgradeCellBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
		case ZGDfiMenuPanelTraitUpgradeCellBtn.BtnType.Info:
		{
			var title = TalmeTro.ZLocUtility.String(_dataTrait.GetValue<string>(ZDataKey.traitNameFullKey));
			var msg = TalmeTro.ZLocUtility.String(_dataTrait.GetValue<string>(ZDataKey.traitDescriptionKey));
			// The alert has no delegate and a single localized OK button.
			var alertView = ZGDfiAlertView.CreateAndShow
				(
					title, 
					msg, 
					null, 
					-1, 
					true, 
					TalmeTro.ZLocUtility.String("menu_btn_ok")
					);
		}
			break;
		case ZGDfiMenuPanelTraitUpgradeCellBtn.BtnType.Improve:
		{
			// The delegate applies the upgrade; this cell only reports which trait was chosen.
			_traitUpgradeDelegate.HandleTraitUpgrade(traitType);
		}
			break;
			
		default:
			break;
		}
	}

	public void OnPress(ZGDfiMenuPanelTraitUpgradeCellBtn.BtnType buttonType, bool isPressed)
	{
	}
}
