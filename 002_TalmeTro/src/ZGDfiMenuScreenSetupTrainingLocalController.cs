/*
 * Runs the local training setup screen: a character-select panel, a character info block, and a
 * Next button that is locked while the chosen character is locked. Character selections are
 * forwarded to a second delegate and then re-check the lock. The info block reports purchases back
 * through HandleDataUpdate to repeat that check. While shown, the screen listens for player-name
 * changes to update the info block's icon, and Next writes the selected character into the
 * training match module.
 */
using UnityEngine;

using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiMenuScreenSetupTrainingLocalController
: ZGDfiMenuScreenBaseController
, ZGDfiIMenuCharacterInfoUpdateDelegate
, ZGDfiIMenuPanelCharacterSelectDelegate
, ZGDfiIButtonDelegate<ZGDfiMenuScreenSetupTrainingLocalBtn.BtnType>
{
	public GameObject						goCharacterSelectDelegate;
	public GameObject						goPanelCharacterSelect;

	private ZGDfiMenuDataStorageCharacter	_dataStorageCharacter;

	private ZGDfiIMenuPanelCharacterSelectDelegate	_characterSelectDelegate;
	private ZGDfiMenuPanelCharacterSelect			_panelCharacterSelect;
	private ZGDfiMenuTrainingLocalCharacterInfo		_playerCharacterInfo;
	
	private ZGDfiButton						_btnNext;
	
	public override ZGDfiMenuScreenType screenType
	{
		get { return ZGDfiMenuScreenType.SetupTrainingLocal; }
	}
	
	private ZGDfiMatchMasterModuleTraining matchMasterModuleTraining
	{
		get{ return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleTraining>(); }
	}
	
	protected override void DoStart()
	{
		GameObject			goContext = GameObject.Find("!context");
		_dataStorageCharacter	= goContext.GetComponent<ZGDfiMenuDataStorageCharacter>();

		_characterSelectDelegate	= goCharacterSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelCharacterSelectDelegate>();
		_panelCharacterSelect		= goPanelCharacterSelect.TryGetScriptOfType<ZGDfiMenuPanelCharacterSelect>();
		
		Transform	t = this.transform.Find("player_character_info");
		_playerCharacterInfo = t.GetComponent<ZGDfiMenuTrainingLocalCharacterInfo>();
		
		t = this.transform.Find("container_bottom/btn_next");
		_btnNext = t.GetComponent<ZGDfiButton>();
	}
	
	protected override void DoShow(object context)
	{
		_panelCharacterSelect.ReloadDataAndSelectDefault();
		// After reloading, the selection is restored from the training module's current gamer
		// character.
		_panelCharacterSelect.SelectCharacter(matchMasterModuleTraining.curGamerCharacter);
		
		// Added in DoShow and removed in DoHide, so each show must be matched by a hide or the
		// handler runs twice.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged += EventProfilePlayerNameChanged;
	}
	
	protected override void DoHide()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged -= EventProfilePlayerNameChanged;
	}
	
	void EventProfilePlayerNameChanged(string playerName, string deviceUniqueIdentifier)
	{
		_playerCharacterInfo.ChangeCharacterIconPlayerName(playerName);
	}
	
	/// <summary>
	/// Gives the Next button the character's lock state: a locked character locks Next and an
	/// unlocked one frees it. None leaves the button as it was.
	/// </summary>
	void DoHandleCellDataUpdate(ZGDfiMenuCharacterType characterType)
	{
		bool	shouldBeLocked = true;
		
		if (characterType != ZGDfiMenuCharacterType.None)
		{
			ZGDfiMenuDataStorageCharacter.DataCharacter	dc = _dataStorageCharacter[characterType];
			_btnNext.isLocked = (dc.isLocked == shouldBeLocked);
		}
	}

	#region ZGDfiIButtonDelegate
	public void OnClick(ZGDfiMenuScreenSetupTrainingLocalBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
		case ZGDfiMenuScreenSetupTrainingLocalBtn.BtnType.Back:
			menuController.NavigateWeak(ZDirWay.Backward);
			break;
		case ZGDfiMenuScreenSetupTrainingLocalBtn.BtnType.Next:
			matchMasterModuleTraining.SetupCurGamerSlot(_panelCharacterSelect.GetSelectedCharacter());
			menuController.NavigateWeak(ZDirWay.Forward);
			break;
		}
	}
	
	public void OnPress(ZGDfiMenuScreenSetupTrainingLocalBtn.BtnType buttonType, bool isPressed)
	{
	}
	#endregion
	
	#region ZGDfiIMenuPanelCharacterSelectDelegate
	public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
	{
		_characterSelectDelegate.HandleCharacterSelect(characterType);
		
		// Forward first, then re-check the lock for the new character.
		DoHandleCellDataUpdate(characterType);
	}
	#endregion
	
	#region ZGDfiIMenuCharacterInfoUpdateDelegate
	/// <summary>
	/// Called after a purchase changes a character, so a newly unlocked character frees Next.
	/// </summary>
	public void HandleDataUpdate(ZGDfiMenuCharacterType characterType)
	{
		DoHandleCellDataUpdate(characterType);
	}
	#endregion
}
