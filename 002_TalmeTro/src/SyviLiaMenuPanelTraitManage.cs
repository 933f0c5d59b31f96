using UnityEngine;
using FF.Utility;
using JalriNor.Unity3d;

class SyviLiaMenuPanelTraitManage : MonoBehaviour, SyviLiaIButtonDelegate<SyviLiaMenuPanelTraitBtn.BtnType>
{
	public GameObject goTraitManageDelegate;
	public SyviLiaMenuPricePremiumControl pricePremiumControl;

	SyviLiaLabel _label;
	
	SyviLiaIMenuPanelTraitManageDelegate _traitUpgradeDelegate;
	
	SyviLiaMenuCharacterType _characterType = SyviLiaMenuCharacterType.None;
	
	public void Start()
	{
		_traitUpgradeDelegate = goTraitManageDelegate.TryGetScriptOfType<SyviLiaIMenuPanelTraitManageDelegate>();

		// The premium price shown is fixed at 120 and is not tied to the character.
		pricePremiumControl.SetPrice(120);
	}
	
	public void ReloadData(SyviLiaMenuCharacterType characterType)
	{
		_characterType = characterType;
	}

	/// <summary>
	/// Only Reset is acted on here and passed to the delegate; other button kinds do nothing.
	/// </summary>
	public void OnClick(SyviLiaMenuPanelTraitBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
			case SyviLiaMenuPanelTraitBtn.BtnType.Reset:
			{
				_traitUpgradeDelegate.HandleTraitReset();
				break;
			}
		}
	}
	
	public void OnPress(SyviLiaMenuPanelTraitBtn.BtnType buttonType, bool isPressed)
	{
	}
}
