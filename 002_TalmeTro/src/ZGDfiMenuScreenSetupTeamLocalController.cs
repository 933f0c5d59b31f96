/*
 * Runs the local team setup screen, pairing a player-select panel with a character-select panel
 * and writing the choice into the free-for-all match module. DoShow restores the panel state from
 * the first local player slot. A purchase unlocks the character in local data storage and reloads
 * the list. Next copies the current gamer character and the profile name into every local player
 * slot, then navigates forward.
 */
using UnityEngine;

using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiMenuScreenSetupTeamLocalController
: ZGDfiMenuScreenBaseController
, ZGDfiIMenuPanelOpponentSelectDelegate
, ZGDfiIMenuPanelPlayerSelectDelegate
, ZGDfiIMenuPanelCharacterPurchaseDelegate
, ZGDfiIMenuPanelCharacterSelectDelegate
, ZGDfiIButtonDelegate<ZGDfiMenuScreenSetupTeamLocalBtn.BtnType>
{

	public GameObject						goCharacterSelectDelegate;
	public GameObject						goPanelCharacterSelect;
	public GameObject						goPanelPlayerSelect;
	
	private ZGDfiMenuDataStorageCharacter	_dataStorageCharacter;
	
	private ZGDfiIMenuPanelCharacterSelectDelegate	_characterSelectDelegate;
	private ZGDfiMenuPanelCharacterSelect			_panelCharacterSelect;
	
	private ZGDfiMenuPanelPlayerSelectOld				_panelPlayerSelect;

	public override ZGDfiMenuScreenType screenType
	{
		get { return ZGDfiMenuScreenType.SetupTeamLocal; }
	}
	
	/// <summary>
	/// Looked up again through ZGDfiMatchMaster.Find on each access.
	/// </summary>
	private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa
	{
		get{ return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>(); }
	}

	protected override void DoStart()
	{
		GameObject			goContext = GameObject.Find("!context");
		_dataStorageCharacter = goContext.GetComponent<ZGDfiMenuDataStorageCharacter>();
		
		_characterSelectDelegate	= goCharacterSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelCharacterSelectDelegate>();
		_panelCharacterSelect		= goPanelCharacterSelect.TryGetScriptOfType<ZGDfiMenuPanelCharacterSelect>();
		
		_panelPlayerSelect		= goPanelPlayerSelect.TryGetScriptOfType<ZGDfiMenuPanelPlayerSelectOld>();
	}
	
	protected override void DoShow(object context)
	{
		// Requires at least one local player, and only slot 0 sets the initial panel selections.
		ZGDfiMatchMasterModuleFfa.PlayerData	slot = matchMasterModuleFfa.localPlayers[0];
		_panelPlayerSelect.SelectPlayer(slot.playerType);
		// Reloading resets the panel to its default, and the slot's character is then selected on
		// top of it.
		_panelCharacterSelect.ReloadDataAndSelectDefault();
		_panelCharacterSelect.SelectCharacter(slot.characterType);
	}

	/// <summary>
	/// Returns true for every character type, so HandleCharacterPurchase always unlocks.
	/// </summary>
	static bool Purchase(ZGDfiMenuCharacterType characterType)
	{
		return true;
	}

	#region ZGDfiIButtonDelegate
	public void OnClick(ZGDfiMenuScreenSetupTeamLocalBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
		case ZGDfiMenuScreenSetupTeamLocalBtn.BtnType.Back:
			menuController.NavigateWeak(ZDirWay.Backward);
			break;
		case ZGDfiMenuScreenSetupTeamLocalBtn.BtnType.Next:
				// Each slot gets the same character from the player panel and the same profile
				// name; only the player type differs.
				foreach (ZGDfiMatchMasterModuleFfa.PlayerData slot in matchMasterModuleFfa.localPlayers)
				{
					matchMasterModuleFfa.SetupCurGamerSlot(slot.playerType, _panelPlayerSelect.GetCurGamerCharacter(), ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name);
				}
				menuController.NavigateWeak(ZDirWay.Forward);
				break;
		}
	}
	
	public void OnPress(ZGDfiMenuScreenSetupTeamLocalBtn.BtnType buttonType, bool isPressed)
	{
	}
	#endregion

	#region ZGDfiIMenuPanelCharacterSelectDelegate
	public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
	{
		_characterSelectDelegate.HandleCharacterSelect(characterType);
	}
	#endregion
	
	#region ZGDfiIMenuPanelCharacterPurchaseDelegate
	public void HandleCharacterPurchase(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
	{
		bool		canPurchase = Purchase(characterType);
		if (canPurchase)
		{
			// Unlock first, then reload so the list reflects the new state, then select the
			// purchased character.
			_dataStorageCharacter.Unlock(characterType);
			_panelCharacterSelect.ReloadDataAndSelectDefault();
			_panelCharacterSelect.SelectCharacter(characterType);
		}
	}
	#endregion
	
	#region ZGDfiIMenuPanelPlayerSelectDelegate
	public void HandlePlayerSelect(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType)
	{
		// A None character leaves the character panel's selection untouched.
		if (characterType != ZGDfiMenuCharacterType.None)
		{
			_panelCharacterSelect.SelectCharacter(characterType);
		}
	}
	
	public void HandleCellDataUpdate(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType)
	{
	}
	#endregion
	
	#region ZGDfiIMenuPanelOpponentSelectDelegate
	public void HandleOpponentSelect(ZGDfiMenuOpponentType opponentType)
	{
		// Picking an opponent clears the character selection.
		_panelCharacterSelect.ClearSelection();
	}
	#endregion
}
