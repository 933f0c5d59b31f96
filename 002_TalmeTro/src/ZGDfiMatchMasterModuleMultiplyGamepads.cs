/*
 * Keeps the free-for-all module's list of local players in step with the connected gamepads.
 * DoBegin subscribes to the grid manager's gamepad add and remove events and rebuilds the list
 * once. Every later add or remove rebuilds it again. OnDestroy unsubscribes, but only while a
 * shared grid manager instance still exists. A rebuild makes one player entry per index, keeps the
 * character each player had in the last menu configuration, and then asks the free-for-all module
 * to refresh its slots.
 */
using UnityEngine;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Model;
using TalmeTro;

using SyviLia.Photon;


//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterModuleMultiplyGamepads : ZGDfiMatchMasterModule
{
    //----------------------------------------------------------------------
    // SETTER/GETTER
    //----------------------------------------------------------------------
    private ZGDfiMatchMasterModuleFfa _moduleFfa;
    /// <summary>
    /// Looks up the free-for-all module on the match master the first time it is used, then keeps
    /// it; later reads reuse the cached reference.
    /// </summary>
    private ZGDfiMatchMasterModuleFfa moduleFfa { get { if (_moduleFfa == null) { _moduleFfa = ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>(); } return _moduleFfa; } }

    //----------------------------------------------------------------------
    // OPERATORS
    //----------------------------------------------------------------------
    public void OnDestroy()
    {
        // The hasInstance check skips unsubscribing when there is no shared grid manager to detach
        // from.
        if (ZScriptEgoist<ZGDfiUiGridManager>.hasInstance)
        {
            ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.eventGamepadAdd -= OnGamepadAdd;
            ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.eventGamepadRemove -= OnGamepadRemove;
        }
    }

    //----------------------------------------------------------------------
    protected override void DoBegin()
    {
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.eventGamepadAdd += OnGamepadAdd;
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.eventGamepadRemove += OnGamepadRemove;

        UpdateLocalPlayers();
    }

    //----------------------------------------------------------------------
    protected override void DoEnd()
    {
    }

    //----------------------------------------------------------------------
    protected override void DoCancel()
    {
    }
    //----------------------------------------------------------------------
    public override void SetupGpConfig(NorroRel.ZGpConfig gpConfig)
    {
    }

    //----------------------------------------------------------------------
    public void UpdateLocalPlayers()
    {
        // When the index array is null or empty, the current player list is kept as it is;
        // UpdateSlots below still runs in that case.
        if (ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.playersIndeces != null && ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.playersIndeces.Length > 0)
        {
            moduleFfa.localPlayers.Clear();

            foreach (int playerIndex in ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.playersIndeces)
            {
                var playerType = ZGDfiMenuPlayerTypeExtensions.ToPlayerIndex(playerIndex);
                // Matches by player type in the last menu configuration, so a player on index 2
                // keeps the character chosen for that same player type in the menu.
                var oldPlayerData = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.localPlayers.Find(item => item.playerType == playerType);

                moduleFfa.localPlayers.Add(new ZGDfiMatchMasterModuleFfa.PlayerData(playerType, oldPlayerData.characterType));
            }
        }

        // Runs whether or not the list was rebuilt, so the slots always reflect the list as it now
        // stands.
        moduleFfa.UpdateSlots();
    }

    //----------------------------------------------------------------------
    private void OnGamepadAdd(int gamepadIndex)
    {
        UpdateLocalPlayers();
    }

    //----------------------------------------------------------------------
    private void OnGamepadRemove(int gamepadIndex)
    {
        UpdateLocalPlayers();

        // The Player0 fallback with the profile's default character is added after
        // UpdateLocalPlayers has already called UpdateSlots.
        if (moduleFfa.localPlayers.Count == 0)
        {
            ZGDfiMenuCharacterType characterType = ZGDfiProfileUtility.GetCurGamerCharacterDefault();

            moduleFfa.localPlayers.Add(new ZGDfiMatchMasterModuleFfa.PlayerData(ZGDfiMenuPlayerType.Player0, characterType));
        }
    }
}
