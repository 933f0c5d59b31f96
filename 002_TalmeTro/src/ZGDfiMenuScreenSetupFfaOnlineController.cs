/*
 * Controller for the online free-for-all setup screen, which fills the player-select panel from
 * the party module's slot states. Without an active party it uses a fixed default layout, and with
 * one it uses a creator or joiner layout built slot by slot. DoShow applies the layout, selects
 * the first local player's cell and character, subscribes to slot-parameter and profile-name
 * events, and shows the banner. DoHide removes those subscriptions and hides the banner. The Next
 * button is locked whenever the chosen character is locked in the character storage. Incoming
 * slot-state changes update cells when a remote slot joins or empties, and friend invites are sent
 * through the party module as a creator module.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuScreenSetupFfaOnlineController : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelOpponentSelectDelegate, 
    ZGDfiIMenuPanelPlayerSelectDelegate, ZGDfiIMenuPanelCharacterSelectDelegate, ZGDfiIMenuMatchInviteDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenSetupFfaOnlineBtn.BtnType>
{
    #region Editor

    public GameObject goCharacterSelectDelegate;
    public GameObject goPanelCharacterSelect;
    public GameObject goPanelPlayerSelect;
    /// <summary>
    /// Shown in DoShow and hidden in DoHide, so it is visible only while this screen is shown.
    /// </summary>
    public ZGDfiMenuBannerController menuBannerController;
    
    #endregion

    #region Datas
    
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiIMenuPanelCharacterSelectDelegate _characterSelectDelegate;
    private ZGDfiMenuPanelCharacterSelect _panelCharacterSelect;
    private ZGDfiMenuPanelPlayerSelect _panelPlayerSelect;    
    /// <summary>
    /// Found in DoStart. Its isLocked flag is driven by DoHandleCellDataUpdate.
    /// </summary>
    private ZGDfiButton _btnNext;

    #endregion

    #region Properties

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.SetupFfaOnline; }
    }
    
    #endregion

    #region Process

    /// <summary>
    /// Both module properties are looked up on each access, so they reflect whatever modules the
    /// match master holds at that moment.
    /// </summary>
    private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa
    {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>(); }
    }
    
    private ZGDfiMatchMasterModuleParty matchMasterModuleParty
    {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleParty>(); }
    }
    
    protected override void DoStart()
    {
        GameObject contextGo = GameObject.Find("!context");
        
        // Path relative to this screen's transform. DoHandleCellDataUpdate needs this button to be
        // found.
        Transform trBtnNext = transform.Find("container_bottom/btn_next");
        _btnNext = trBtnNext.GetComponent<ZGDfiButton>();
        
        _dataStorageCharacter = contextGo.GetComponent<ZGDfiMenuDataStorageCharacter>();
        _characterSelectDelegate = goCharacterSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelCharacterSelectDelegate>();
        _panelCharacterSelect = goPanelCharacterSelect.TryGetScriptOfType<ZGDfiMenuPanelCharacterSelect>();
        _panelPlayerSelect = goPanelPlayerSelect.TryGetScriptOfType<ZGDfiMenuPanelPlayerSelect>();
    }
    
    protected override void DoShow(object context)
    {        
        // The cell layout and the opponent-select states are applied before the local player's
        // cell is selected and before the character panel is reloaded.
        Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> dicCellsData = GetPlayerSelectCellsData();
        _panelPlayerSelect.SetupCellInitialStates(dicCellsData);
        _panelPlayerSelect.SetInitialCellOpponentSelectStates();
        
        // Only the first local player decides the initial cell and character.
        ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData = matchMasterModuleFfa.localPlayers[0];
        _panelPlayerSelect.SelectPlayer(localPlayerData.playerType);
        
        _panelCharacterSelect.ReloadDataAndSelectDefault();
        _panelCharacterSelect.SelectCharacter(localPlayerData.characterType);

        // Each subscription here is removed in DoHide, so the handlers run only between DoShow and
        // DoHide.
        matchMasterModuleParty.eventSlotParamChanged += OnEventSlotParamChanged;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged += EventProfilePlayerNameChanged;

        menuBannerController.Show();
    }
    
    protected override void DoHide()
    {
        matchMasterModuleParty.eventSlotParamChanged -= OnEventSlotParamChanged;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged -= EventProfilePlayerNameChanged;
        
        menuBannerController.Hide();  
    }

    /// <summary>
    /// Because bIsLocked is true, isLocked simply copies the character's locked flag: a locked
    /// character locks Next, an unlocked one unlocks it. None is skipped and leaves the button as
    /// it was.
    /// </summary>
    private void DoHandleCellDataUpdate(ZGDfiMenuCharacterType characterType)
    {
        bool bIsLocked = true;
            
        if (characterType != ZGDfiMenuCharacterType.None)
        {
            ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter = _dataStorageCharacter[characterType];            
            _btnNext.isLocked = (dataCharacter.isLocked == bIsLocked);
        }
    }

    /// <summary>
    /// Three layouts are possible: default when the party module is not activated, creator when
    /// this side created the party, and joiner otherwise.
    /// </summary>
    private Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> GetPlayerSelectCellsData()
    {
        Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> dicRes;

        if (matchMasterModuleParty.isActivated)
        {
            if (matchMasterModuleParty.isCreator)
            {
                dicRes = GetCellsDataCreator();
            }
            else
            {
                dicRes = GetCellsDataJoiner();
            }
        }
        else
        {
            dicRes = GetCellsDataDefault();
        }

        return dicRes;
    }
    
    /// <summary>
    /// Player0 always gets the character icon and Player1 to Player3 get opponent selectors, none
    /// of them with player data, whichever player is local.
    /// </summary>
    private Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> GetCellsDataDefault()
    {
        Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> dicPlayerCellData = new Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData>();        
        dicPlayerCellData.Add(ZGDfiMenuPlayerType.Player0, new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.CharacterIcon, null));
        dicPlayerCellData.Add(ZGDfiMenuPlayerType.Player1, new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.OpponentSelect, null));
        dicPlayerCellData.Add(ZGDfiMenuPlayerType.Player2, new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.OpponentSelect, null));
        dicPlayerCellData.Add(ZGDfiMenuPlayerType.Player3, new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.OpponentSelect, null));
        
        return dicPlayerCellData;
    }

    /// <summary>
    /// Walks every slot up to maxSlotsCount. The local slot gets the character icon. Other slots
    /// follow their state: Empty gives OpponentSelect, Invited gives InviteWaitingAccept, and any
    /// other state gives InviteAccepted. Dictionary.Add throws on a repeated key, so ToPlayerIndex
    /// has to map each slot to a distinct player type.
    /// </summary>
    private Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> GetCellsDataCreator()
    {        
        Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> dicPlayerCellData = new Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData>();
        
        for (int slotIndex = 0; slotIndex < TalmeTro.ZConst.maxSlotsCount; ++slotIndex)
        {
            if (slotIndex == matchMasterModuleParty.localSlotIndex)
            {
                dicPlayerCellData.Add(slotIndex.ToPlayerIndex(), new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.CharacterIcon, null));
            }
            else
            {
                ZGDfiMatchMasterModuleParty.SlotState slotState = matchMasterModuleParty.GetSlotState(slotIndex);
                ZGDfiMenuDataPlayer dataPlayer = GetDataPlayer(slotIndex, slotState);
                
                if (slotState == ZGDfiMatchMasterModuleParty.SlotState.Empty)
                {                    
                    dicPlayerCellData.Add(slotIndex.ToPlayerIndex(), new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.OpponentSelect, dataPlayer));
                }
                else if (slotState == ZGDfiMatchMasterModuleParty.SlotState.Invited)
                {                    
                    dicPlayerCellData.Add(slotIndex.ToPlayerIndex(), new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.InviteWaitingAccept, dataPlayer));
                }                
                else
                {                    
                    dicPlayerCellData.Add(slotIndex.ToPlayerIndex(), new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.InviteAccepted, dataPlayer));
                }
            }
        }
        
        return dicPlayerCellData;
    }

    /// <summary>
    /// Unlike the creator layout, every non-local slot is shown as InviteAccepted whatever its
    /// state. For an Empty slot the player data from GetDataPlayer is null.
    /// </summary>
    private Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> GetCellsDataJoiner()
    {        
        Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> dicPlayerCellData = new Dictionary<ZGDfiMenuPlayerType, ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData>();

        for (int slotIndex = 0; slotIndex < TalmeTro.ZConst.maxSlotsCount; ++slotIndex)
        {
            if (slotIndex == matchMasterModuleParty.localSlotIndex)
            {
                dicPlayerCellData.Add(slotIndex.ToPlayerIndex(), new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.CharacterIcon, null));
            }
            else
            {
                ZGDfiMatchMasterModuleParty.SlotState slotState = matchMasterModuleParty.GetSlotState(slotIndex);
                ZGDfiMenuDataPlayer dataPlayer = GetDataPlayer(slotIndex, slotState);
                dicPlayerCellData.Add(slotIndex.ToPlayerIndex(), new ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.InviteAccepted, dataPlayer));
            }
        }

        return dicPlayerCellData;
    }

    /// <summary>
    /// Builds the player data shown in a cell. Empty and any unlisted state give null. InMenu,
    /// WaitOthers and InMatchmake give the slot's player name. Invited adds the time the invite was
    /// sent. The first argument is always string.Empty.
    /// </summary>
    private ZGDfiMenuDataPlayer GetDataPlayer(int slotIndex, ZGDfiMatchMasterModuleParty.SlotState slotState)
    {
        ZGDfiMenuDataPlayer dataPlayer = null;
        
        switch (slotState)
        {                    
            case ZGDfiMatchMasterModuleParty.SlotState.Empty:
                break;
                
            case ZGDfiMatchMasterModuleParty.SlotState.InMenu:
            case ZGDfiMatchMasterModuleParty.SlotState.WaitOthers:
            case ZGDfiMatchMasterModuleParty.SlotState.InMatchmake:
            {
                string playerName = matchMasterModuleParty.GetSlotPlayerName(slotIndex);
                dataPlayer = new ZGDfiMenuDataPlayer(string.Empty, playerName, null);
                break;
            }
                
            case ZGDfiMatchMasterModuleParty.SlotState.Invited:
            {
                string playerName = matchMasterModuleParty.GetSlotPlayerName(slotIndex);                
                System.DateTime sendTime = matchMasterModuleParty.GetSlotSendTime(slotIndex);
                dataPlayer = new ZGDfiMenuDataPlayer(string.Empty, playerName, sendTime);
                break;
            }

            default:
                break;
        }

        return dataPlayer;
    }

    /// <summary>
    /// deviceUniqueIdentifier is ignored. The new name is always shown on the cell of
    /// localPlayers[0].
    /// </summary>
    private void EventProfilePlayerNameChanged(string playerName, string deviceUniqueIdentifier)
    {        
        ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData = matchMasterModuleFfa.localPlayers[0];
        _panelPlayerSelect.ChangeCharacterIconPlayerName(localPlayerData.playerType, playerName);
    }
    
    #endregion

    #region ZGDfiIButtonDelegate impl
    
    /// <summary>
    /// Next gives every local player the character from GetCurGamerCharacter and the current
    /// profile name, then navigates forward. Back only navigates backward.
    /// </summary>
    public void OnClick(ZGDfiMenuScreenSetupFfaOnlineBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuScreenSetupFfaOnlineBtn.BtnType.Back:
                menuController.NavigateWeak(ZDirWay.Backward, null);
                break;                
            
            case ZGDfiMenuScreenSetupFfaOnlineBtn.BtnType.Next:
                foreach (ZGDfiMatchMasterModuleFfa.PlayerData playerData in matchMasterModuleFfa.localPlayers)
                {
                    matchMasterModuleFfa.SetupCurGamerSlot(playerData.playerType, _panelPlayerSelect.GetCurGamerCharacter(), 
                        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name);
                }
                
                menuController.NavigateWeak(ZDirWay.Forward, null);
                break;
            
            default:                
                break;
        }
    }
    
    public void OnPress(ZGDfiMenuScreenSetupFfaOnlineBtn.BtnType buttonType, bool isPressed)
    {
    }

    #endregion
    
    #region ZGDfiIMenuPanelCharacterSelectDelegate impl
    
    /// <summary>
    /// The choice is forwarded to the editor-assigned delegate, then the Next lock is updated from
    /// the chosen character.
    /// </summary>
    public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
    {        
        _characterSelectDelegate.HandleCharacterSelect(characterType);
        DoHandleCellDataUpdate(characterType);
    }
    
    /// <summary>
    /// Selecting a cell other than the first local player's does nothing here, and so does a None
    /// character on the local cell.
    /// </summary>
    public void HandlePlayerSelect(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType)
    {        
        ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData = matchMasterModuleFfa.localPlayers[0];
        if (localPlayerData.playerType == playerType)
        {
            if (characterType != ZGDfiMenuCharacterType.None)
            {
                _panelCharacterSelect.SelectCharacter(characterType);
            }
        }
    }
    
    /// <summary>
    /// playerType is ignored, so any cell's update re-evaluates the Next lock from its character
    /// alone.
    /// </summary>
    public void HandleCellDataUpdate(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType)
    {        
        DoHandleCellDataUpdate(characterType);
    }
    
    #endregion
    #region Multiplayer matchmaking events handle
    
    /// <summary>
    /// isCreator is read at the time of each event, which picks the creator or joiner handling.
    /// </summary>
    private void OnEventSlotParamChanged(int slotIndex, string key, object objValue)
    {
        if (matchMasterModuleParty.isCreator)
        {
            HandleSlotParamChangedCreator(slotIndex, key, objValue);
        }
        else
        {
            HandleSlotParamChangedJoiner(slotIndex, key, objValue);
        }
    }
    
    /// <summary>
    /// Only the slotState key is handled. objValue is cast to string, which throws for a non-string
    /// object, and is then parsed into a SlotState by name. The local player's own slot is ignored.
    /// InMenu marks the invite as accepted with the slot's data, Empty marks it as failed, and all
    /// other states change nothing.
    /// </summary>
    private void HandleSlotParamChangedCreator(int slotIndex, string key, object objValue)
    {
        if (key == ZGDfiMatchMasterModuleParty.SlotParamKey.slotState)
        {
            ZGDfiMatchMasterModuleParty.SlotState slotState = (ZGDfiMatchMasterModuleParty.SlotState)ZEnum.FromString(typeof(ZGDfiMatchMasterModuleParty.SlotState), (string)objValue);
            ZGDfiMenuPlayerType playerType = slotIndex.ToPlayerIndex();
            ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData = matchMasterModuleFfa.localPlayers[0];
            
            if (localPlayerData.playerType != playerType)
            {
                if (slotState == ZGDfiMatchMasterModuleParty.SlotState.InMenu)
                {
                    ZGDfiMenuDataPlayer dataPlayer = GetDataPlayer(slotIndex, slotState);
                    _panelPlayerSelect.PerformFriendInviteAccepted(playerType, dataPlayer);
                    
                }
                else if (slotState == ZGDfiMatchMasterModuleParty.SlotState.Empty)
                {
                    _panelPlayerSelect.PerformFriendInviteFailedCreator(playerType);
                }
            }             
        }
    }

    /// <summary>
    /// Same filtering as the creator handler. On the joiner side an Empty slot reports failure
    /// through PerformFriendInviteFailedJoiner together with player data.
    /// </summary>
    private void HandleSlotParamChangedJoiner(int slotIndex, string key, object objValue)
    {
        if (key == ZGDfiMatchMasterModuleParty.SlotParamKey.slotState)
        {
            ZGDfiMatchMasterModuleParty.SlotState slotState = (ZGDfiMatchMasterModuleParty.SlotState)ZEnum.FromString(typeof(ZGDfiMatchMasterModuleParty.SlotState), (string)objValue);
            ZGDfiMenuPlayerType playerType = slotIndex.ToPlayerIndex();
            ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData = matchMasterModuleFfa.localPlayers[0];
            
            if (localPlayerData.playerType != playerType)
            {
                if (slotState == ZGDfiMatchMasterModuleParty.SlotState.InMenu)
                {
                    ZGDfiMenuDataPlayer dataPlayer = GetDataPlayer(slotIndex, slotState);
                    _panelPlayerSelect.PerformFriendInviteAccepted(playerType, dataPlayer);                    
                }
                else if (slotState == ZGDfiMatchMasterModuleParty.SlotState.Empty)
                {
                    // GetDataPlayer returns null for an Empty slot, so the data passed on here is
                    // null.
                    ZGDfiMenuDataPlayer dataPlayer = GetDataPlayer(slotIndex, slotState);
                    _panelPlayerSelect.PerformFriendInviteFailedJoiner(playerType, dataPlayer);
                }
            }            
        }        
    }
    #endregion
    #region ZGDfiIMenuPanelOpponentSelectDelegate impl
    
    /// <summary>
    /// Any opponent choice clears the character panel's selection.
    /// </summary>
    public void HandleOpponentSelect(ZGDfiMenuOpponentType opponentType)
    {
        _panelCharacterSelect.ClearSelection();
    }
    
    #endregion

    #region ZGDfiIMenuMatchInviteDelegate impl
    
    /// <summary>
    /// The player type is turned into a slot index, and the invite is sent to that slot through the
    /// party module viewed as a ZGDfiMatchMasterModulePartyCreator.
    /// </summary>
    public void HandleFriendInviteSend(ZGDfiMenuDataPlayer dataPlayer, ZGDfiMenuPlayerType playerType)
    {        
        int slotIndex = playerType.ToPlayerIndex();
        
        ZGDfiMatchMasterModulePartyCreator creatorModule = matchMasterModuleParty as ZGDfiMatchMasterModulePartyCreator;
        creatorModule.InviteFriend(dataPlayer, slotIndex);
    }

    #endregion
}
