/*
 * Keeps the chosen character and forwards a click on the Reset button to the trait-manage delegate
 * found on goTraitManageDelegate; Start also sets the premium price control's price.
 */
using UnityEngine;
using FF.Utility;
using JalriNor.Unity3d;

class ZGDfiMenuPanelTraitManage : MonoBehaviour, ZGDfiIButtonDelegate<SyviLiaMenuPanelTraitBtn.BtnType>
{
	public GameObject goTraitManageDelegate;
	public ZGDfiMenuPricePremiumControl pricePremiumControl;

	ZGDfiLabel _label;
	
	ZGDfiIMenuPanelTraitManageDelegate _traitUpgradeDelegate;
	
	ZGDfiMenuCharacterType _characterType = ZGDfiMenuCharacterType.None;
	
	public void Start()
	{
		_traitUpgradeDelegate = goTraitManageDelegate.TryGetScriptOfType<ZGDfiIMenuPanelTraitManageDelegate>();

		pricePremiumControl.SetPrice(120);
	}
	
	public void ReloadData(ZGDfiMenuCharacterType characterType)
	{
		_characterType = characterType;
	}

	public void OnClick(SyviLiaMenuPanelTraitBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
			// Only Reset is handled; any other button type leaves the switch without effect.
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
