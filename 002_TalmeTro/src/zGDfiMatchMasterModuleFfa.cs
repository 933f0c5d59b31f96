/*
 * Initializer-priority module for free-for-all matches. It keeps a fixed array of game slots
 * indexed by player index and a list of local players, which DoAwake seeds with Player0 on the
 * default character. SetupCurGamerSlot fills a local player's slot from profile and login data,
 * SetupSlot fills a slot by index with a character only, and UpdateSlots drops slots that no local
 * player owns. SetupGpConfig builds a new FfaDef from these slots and replaces gpConfig.modeDef,
 * which other modules then cast and read, including its first local slot index.
 */
using UnityEngine;
using System.Collections.Generic;
using NorroRel;
using TalmeTro;
using JalriNor.Skeleton;

internal class ZGDfiMatchMasterModuleFfa : ZGDfiMatchMasterModule
{
    /// <summary>
    /// A null entry is an empty seat, and SetupGpConfig skips it.
    /// </summary>
    [SerializeField]
    private ZGpConfig.Slot[] _slots = new ZGpConfig.Slot[ZConst.maxSlotsCount];

    public int maxSlotCount = ZConst.maxSlotsCount;

    private readonly List<ZGDfiMatchMasterModuleFfa.PlayerData> _localPlayers = new List<ZGDfiMatchMasterModuleFfa.PlayerData>();

    /// <summary>
    /// When false, SetupGpConfig leaves each local slot's skills and trait data as they are.
    /// </summary>
    private bool _shouldUseCharacterSkills = true;

    public ZGDfiMatchMasterModuleFfa()
    {
    }

    public List<ZGDfiMatchMasterModuleFfa.PlayerData> localPlayers
    {
        get
        {
            return this._localPlayers;
        }
    }

    public bool shouldUseCharacterSkills
    {
        get
        {
            return this._shouldUseCharacterSkills;
        }
        set
        {
            this._shouldUseCharacterSkills = value;
        }
    }

    protected override void DoAwake()
    {
        this.priority = ZGDfiMatchMasterModule.MatchMakerModulePriority.Initializer;
        ZGDfiMenuCharacterType characterType = ZGDfiProfileUtility.GetCurGamerCharacterDefault();
        this.localPlayers.Add(new ZGDfiMatchMasterModuleFfa.PlayerData(ZGDfiMenuPlayerType.Player0, characterType));
    }

    public override void SetupGpConfig(ZGpConfig gpConfig)
    {
        // The profile name goes only on the first local player's slot, and only if that slot
        // already exists; a slot created in the loop below is named after the player type instead.
        ZGDfiMatchMasterModuleFfa.PlayerData firstPlayerData = this.localPlayers[0];
        int playerIndex = firstPlayerData.playerType.ToPlayerIndex();
        if (this._slots[playerIndex] != null)
        {
            this._slots[playerIndex].playerName = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name;
        }
        ZGpConfig.FfaDef ffaDef = new ZGpConfig.FfaDef();
        foreach (ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData in this.localPlayers)
        {
            GameObject context = GameObject.Find("!context");
            ZGDfiMenuDataStorageSkill storageSkill = context.GetComponent<ZGDfiMenuDataStorageSkill>();
            int playerSlotIndex = localPlayerData.playerType.ToPlayerIndex();
            // Indexes are listed in localPlayers order, so entry 0 is the first local player's
            // slot.
            ffaDef.localSlotIndexes.Add(playerSlotIndex);
            // Missing local slots are created here with the default character, so every local
            // player has a slot before the copy below.
            if (this._slots[playerSlotIndex] == null)
            {
                ZGDfiMenuCharacterType characterType = ZGDfiProfileUtility.GetCurGamerCharacterDefault();
                this.SetupCurGamerSlot(localPlayerData.playerType, characterType, localPlayerData.playerType.ToString());
            }
            ZGpConfig.Slot playerSlot = this._slots[playerSlotIndex];
            if (this.shouldUseCharacterSkills)
            {
                playerSlot.skills = storageSkill.GetSkillsUpgraded(playerSlot.characterType);
                playerSlot.traitData = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetOrSetupTraitData(playerSlot.characterType);
            }
        }
        // Copies every non-null slot, local or not, into the definition at the same index.
        for (int i = 0; i < ZConst.maxSlotsCount; i++)
        {
            if (this._slots[i] != null)
            {
                ffaDef.SetSlot(i, this._slots[i]);
            }
        }
        gpConfig.modeDef = ffaDef;
    }

    public ZGDfiMenuCharacterType GetPlayerCharacter(ZGDfiMenuPlayerType playerType)
    {
        // playerType must be in localPlayers, because Find returns null otherwise and reading
        // characterType then throws.
        ZGDfiMatchMasterModuleFfa.PlayerData playerData = this.localPlayers.Find(delegate(ZGDfiMatchMasterModuleFfa.PlayerData item)
        {
            return item.playerType == playerType;
        });
        return playerData.characterType;
    }

    public void SetupCurGamerSlot(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType menuCharacterType, string playerName)
    {
        ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData = this.localPlayers.Find(delegate(ZGDfiMatchMasterModuleFfa.PlayerData item)
        {
            return item.playerType == playerType;
        });
        // PlayerData is a class, so this updates the entry inside localPlayers.
        localPlayerData.characterType = menuCharacterType;
        ZCharacterType gpCharacterType = this.GetGpCharacterType(menuCharacterType);
        int playerSlotIndex = playerType.ToPlayerIndex();
        // Each call replaces the slot, dropping any skills and trait data set earlier; guests get
        // an empty player id.
        this._slots[playerSlotIndex] = new ZGpConfig.Slot();
        this._slots[playerSlotIndex].characterType = gpCharacterType;
        this._slots[playerSlotIndex].playerId = (!ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest) ? ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId : string.Empty;
        this._slots[playerSlotIndex].playerName = playerName;
        this._slots[playerSlotIndex].rating = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.rating;
        this._slots[playerSlotIndex].valor = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.valorCount;
        this._slots[playerSlotIndex].isBoostingXp = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isBoostingXp;
        this._slots[playerSlotIndex].winCountDuringDay = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.winCountDuringDay;
        // The same player type must exist in the last menu config, which gets the menu character
        // rather than the resolved one, so Random stays Random there.
        ZGDfiMatchMasterModuleFfa.PlayerData lastMenuPlayerData = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.localPlayers.Find(delegate(ZGDfiMatchMasterModuleFfa.PlayerData item)
        {
            return item.playerType == playerType;
        });
        lastMenuPlayerData.characterType = menuCharacterType;
    }

    public void SetupSlot(int slotIndex, ZGDfiMenuCharacterType menuCharacterType)
    {
        // Sets only the character type, without profile, login or name data.
        ZCharacterType gpCharacterType = this.GetGpCharacterType(menuCharacterType);
        this._slots[slotIndex] = new ZGpConfig.Slot();
        this._slots[slotIndex].characterType = gpCharacterType;
    }

    public ZGpConfig.Slot GetSlot(int index)
    {
        return this._slots[index];
    }

    public string GetPlayerName(ZGDfiMenuPlayerType playerType)
    {
        // Only the first local player gets a name, read from the profile manager; others get an
        // empty string.
        string playerName = string.Empty;
        ZGDfiMatchMasterModuleFfa.PlayerData firstPlayerData = this.localPlayers[0];
        if (playerType == firstPlayerData.playerType)
        {
            playerName = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.profileName;
        }
        return playerName;
    }

    public void UpdateSlots()
    {
        if (this._slots != null)
        {
            // Clears each slot whose index no local player maps to; with local players at indexes
            // 0 and 1, slots 2 and up become null, including ones filled by SetupSlot.
            for (int sIt = 0; sIt < this._slots.Length; sIt++)
            {
                if (this.localPlayers.FindLastIndex(delegate(ZGDfiMatchMasterModuleFfa.PlayerData item)
                {
                    return item.playerType.ToPlayerIndex() == sIt;
                }) == -1)
                {
                    this._slots[sIt] = null;
                }
            }
        }
    }

    private ZCharacterType GetGpCharacterType(ZGDfiMenuCharacterType menuCharacterType)
    {
        ZCharacterType gpCharacterType;
        // Random draws an unlocked character on each call, so repeated calls can give different
        // characters.
        if (menuCharacterType == ZGDfiMenuCharacterType.Random)
        {
            GameObject context = GameObject.Find("!context");
            ZGDfiMenuDataStorageCharacter storageCharacter = context.GetComponent<ZGDfiMenuDataStorageCharacter>();
            gpCharacterType = ZGDfiMenuTools.GetRandomUnlockedCharacter(storageCharacter);
        }
        else
        {
            gpCharacterType = menuCharacterType.ToGpCharacterType();
        }
        return gpCharacterType;
    }

    /// <summary>
    /// Mutable reference type, so entries returned by lookups are the same objects held in
    /// localPlayers.
    /// </summary>
    public class PlayerData
    {
        private ZGDfiMenuPlayerType _playerType;

        private ZGDfiMenuCharacterType _characterType = ZGDfiMenuCharacterType.None;

        public PlayerData(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType)
        {
            this._playerType = playerType;
            this._characterType = characterType;
        }

        public ZGDfiMenuPlayerType playerType
        {
            get
            {
                return this._playerType;
            }
            set
            {
                this._playerType = value;
            }
        }

        public ZGDfiMenuCharacterType characterType
        {
            get
            {
                return this._characterType;
            }
            set
            {
                this._characterType = value;
            }
        }
    }
}
