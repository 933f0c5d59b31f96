/*
 * Persists app settings such as mute flags, counters, last choices, credentials, friend invite
 * times and an app id in a JSON section stored encrypted on disk. Loading reads defaults from
 * resources, then the saved file, decrypting it when it is wrapped. Reads look in the current
 * section first, then copy any default value into the current section and save it. Writes save
 * immediately unless autosave is turned off, and each save encrypts the whole section into a
 * single protected_data field whose key is built from the device identifier.
 */
using System;

using UnityEngine;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Data;
using JalriNor.Security;
using JalriNor.Photon;

using TalmeTro;

public class ZGDfiAppVariablesManager : ZScriptGlob<ZGDfiAppVariablesManager>
{
    //Types

    private class DataKey
    {
        /// <summary>
        /// The key of the only field in the saved file; its presence marks a loaded section as
        /// encrypted.
        /// </summary>
        public const string protectedData = "protected_data";

        public const string userEmail = "e_mail";
        public const string userPassword = "password";

        public const string photonServer = "photon_server";

        public const string isMusicMute = "music_mute";
        public const string isSoundMute = "sound_mute";

        public const string matchesCount = "matches_count";
        public const string sessionsCount = "sessions_count";
        public const string fbFriendInvites = "fb_friend_invites";
        public const string lastCharacter = "last_character";
        public const string lastBoost = "last_boost";
        public const string lastSyncResult = "last_sync_result";

        public const string isAndroidRated = "android_rate";
        public const string wasAndroidRateSuggested = "was_android_rate_suggested";
        public const string isDefCharParam = "default_character";
        public const string appUniqueId = "app_unique_id";
        public const string shouldTryShowPromotionPrompt = "should_try_show_promotion_prompt";
    }

    //Fields

    const string _pathInDocuments = "/Variables/app_variables.json";
    const string _pathInResources = "Variables/app_variables";

    /// <summary>
    /// When no usable file exists, current is the same object as the default section, so writes
    /// then change the defaults in memory too.
    /// </summary>
    ZSection _dataSectionDefault = null;
    ZSection _dataSectionCurrent = null;

    //Impelement ZScriptGlob<>

    protected override void DoLoad()
    {
        _dataSectionDefault = ZSection.LoadFromResources(_pathInResources);
        // Defaults must load first because they are the fallback for a missing or undecryptable
        // file.
        _dataSectionCurrent = LoadDataFromFile(dataFilePath, _dataSectionDefault);
    }

    //Bool properties

    public bool isMusicMute
    {
        get
        {
            // A key missing from both sections yields default(bool), which is false.
            var value = GetValueOrDefault<bool>(DataKey.isMusicMute);
            return value;
        }

        set
        {
            SetValue<bool>(value, DataKey.isMusicMute);
        }
    }

    public bool isSoundMute
    {
        get
        {
            var value = GetValueOrDefault<bool>(DataKey.isSoundMute);
            return value;
        }

        set
        {
            SetValue<bool>(value, DataKey.isSoundMute);
        }
    }

    public bool isDefCharInfo
    {
        get
        {
            var value = GetValueOrDefault<bool>(DataKey.isDefCharParam);
            return value;
        }

        set
        {
            SetValue<bool>(value, DataKey.isDefCharParam);
        }
    }

    public bool isAndroidRated
    {
        get
        {
            var value = GetValueOrDefault<bool>(DataKey.isAndroidRated);
            return value;
        }

        set
        {
            SetValue<bool>(value, DataKey.isAndroidRated);
        }
    }

    public bool wasAndroidRateSuggested
    {
        get
        {
            var value = GetValueOrDefault<bool>(DataKey.wasAndroidRateSuggested);
            return value;
        }

        set
        {
            SetValue<bool>(value, DataKey.wasAndroidRateSuggested);
        }
    }

    //Enum String properties

    public ZPhotonServerRegion lastServer
    {
        get
        {
            var value = GetValueOrDefault<string>(DataKey.photonServer);
            // Stored as a string enum id; a missing or unrecognized id falls back to Us.
            ZPhotonServerRegion region = (ZPhotonServerRegion)
                ZEnum.TryFromEnumId(typeof(ZPhotonServerRegion), value, ZPhotonServerRegion.Us);

            return region;
        }

        set
        {
            SetValue(ZEnum.ToEnumId(value), DataKey.photonServer);
        }
    }

    //Int properties

    public int matchesCount
    {
        get
        {
            var count = GetValueOrDefault<int>(DataKey.matchesCount);
            return count;
        }

        set
        {
            SetValue<int>(value, DataKey.matchesCount);
        }
    }

    public int sessionsCount
    {
        get
        {
            var count = GetValueOrDefault<int>(DataKey.sessionsCount);
            return count;
        }

        set
        {
            SetValue<int>(value, DataKey.sessionsCount);
        }
    }

    //Enum properties

    public ZGDfiMenuCharacterType lastCharacter
    {
        get
        {
            var value = GetValueOrDefault<string>(DataKey.lastCharacter);
            // A missing or unrecognized id falls back to Wolf.
            var charType = (ZGDfiMenuCharacterType)ZEnum.TryFromEnumId(typeof(ZGDfiMenuCharacterType),
                value, ZGDfiMenuCharacterType.Wolf);

            return charType;
        }

        set
        {
            SetValue(ZEnum.ToEnumId(value), DataKey.lastCharacter);
        }
    }

    public string lastBoostId
    {
        get
        {
            string boostId = GetValueOrDefault<string>(DataKey.lastBoost);
            return boostId;
        }

        set
        {
            SetValue(value, DataKey.lastBoost);
        }
    }

    public bool lastSyncResult
    {
        get
        {
            var value = GetValueOrDefault<bool>(DataKey.lastSyncResult);
            return value;
        }

        set
        {
            SetValue(value, DataKey.lastSyncResult);
        }
    }

    public string appUniqueId
    {
        get
        {
            // Reading can write: a missing id is generated and saved on first access.
            var idStr = GetAppUniqueId();
            return idStr;
        }

        set
        {
            SetValue(value, DataKey.appUniqueId);
        }
    }

    public bool shouldTryShowPromotionPrompt
    {
        get
        {
            var value = GetValueOrDefault<bool>(DataKey.shouldTryShowPromotionPrompt);
            return value;
        }

        set
        {
            SetValue<bool>(value, DataKey.shouldTryShowPromotionPrompt);
        }
    }

    //Complex operations

    public void SetCredentials(string email, string password)
    {
        // The email is stored without saving and the password with saving, so one save writes
        // both; reversing the flags would leave the email unsaved.
        SetValue(email, DataKey.userEmail, false);
        SetValue(password, DataKey.userPassword, true);
    }

    public void GetCredentials(out string outEmail, out string outPassword)
    {
        outEmail = GetValueOrDefault<string>(DataKey.userEmail);
        outPassword = GetValueOrDefault<string>(DataKey.userPassword);
    }

    public bool GetIsFbFrienInvited(string friendId)
    {
        // Invites are nested under fbFriendInvites, keyed by friend id.
        bool exists = _dataSectionCurrent.HasKey(DataKey.fbFriendInvites, friendId);
        return exists;
    }

    public DateTime GetFbFriendInviteTime(string friendId)
    {
        // Throws if the entry is missing or cannot be parsed, so check GetIsFbFrienInvited first.
        var timeStr = _dataSectionCurrent.GetValue<string>(DataKey.fbFriendInvites, friendId);
        var time = DateTime.Parse(timeStr);

        return time;
    }

    public void SetFbFriendInviteTime(string friendId, DateTime time)
    {
        // The time is stored as text from time.ToString(), and the whole section is saved.
        _dataSectionCurrent.SetupValue<string>(time.ToString(), DataKey.fbFriendInvites, friendId);
        SaveData(_dataSectionCurrent, dataFilePath);
    }

    //Inner

    string dataFilePath
    {
        get
        {
            return ZDataAux.mutableDataPath + _pathInDocuments;
        }
    }

    ZSection LoadDataFromFile(string path, ZSection defaultSection)
    {
        ZSection loadedSection = ZSection.TryLoadFromFile(path);

        // Only a section holding a protected_data string is decrypted; a plain section is used as
        // it is.
        if (loadedSection != null &&
            loadedSection.HasValue<string>(DataKey.protectedData))
        {
            // A failed decryption returns null, which falls through to the defaults below.
            loadedSection = TryDecrypt(loadedSection);
        }

        if (loadedSection == null)
        {
            loadedSection = defaultSection;
        }

        return loadedSection;
    }

    TValue GetValueOrDefault<TValue>(string key)
    {
        TValue value = default(TValue);

        // Example: on the first read of music_mute, where only the defaults have it, the default
        // value is copied into current and saved, so later reads find it in current.
        if (_dataSectionCurrent.HasValue<TValue>(key))
        {
            value = _dataSectionCurrent.GetValue<TValue>(key);
        }

        else if(_dataSectionDefault.HasValue<TValue>(key))
        {
            value = _dataSectionDefault.GetValue<TValue>(key);
            _dataSectionCurrent.SetupValue<TValue>(value, key);
            SaveData(_dataSectionCurrent, dataFilePath);
        }

        return value;
    }

    void SetValue<TValue>(TValue value, string key, bool isAutosave = true)
    {
        _dataSectionCurrent.SetupValue<TValue>(value, key);

        if (isAutosave)
        {
            SaveData(_dataSectionCurrent, dataFilePath);
        }
    }

    void SaveData(ZSection sectionToSave, string path)
    {
        // Encrypt returns a new section, so the in-memory current section stays plain while the
        // file holds only protected_data.
        sectionToSave = Encrypt(sectionToSave);
        sectionToSave.Save(path);
    }

    ZSection TryDecrypt(ZSection section)
    {
        var cryptStr = section.GetValue<string>(DataKey.protectedData);

        // The key depends on the device identifier, so a file copied from another device cannot be
        // decrypted and the defaults are used.
        var jsonStr = ZCryptUtility.DecryptStrBase64(cryptStr, GetPassword());
        var newSection = ZSection.TryCreateFromJson(jsonStr);

        ZDebug.Warning(newSection != null,
            "Cannot decrypt app variables data section");

        return newSection;
    }

    ZSection Encrypt(ZSection section)
    {
        var jsonStr = section.Serialize();

        var cryptStr = ZCryptUtility.EncryptStrBase64(jsonStr, GetPassword());

        var cryptSection = new ZSection();
        cryptSection.SetupValue(cryptStr, DataKey.protectedData);

        return cryptSection;
    }

    string GetPassword()
    {
        const string salt = "SALT_PLACEHOLDER";
        // Device identifier and fixed salt joined with an underscore.
        return SystemInfo.deviceUniqueIdentifier + "_" + salt;
    }

    string GetAppUniqueId()
    {
        string idStr = GetValueOrDefault<string>(DataKey.appUniqueId);

        // Both null and empty count as absent, so a new id is generated and saved.
        if (string.IsNullOrEmpty(idStr) == true)
        {
            idStr = GenerateAppUniqueId().ToString();
            SetValue(idStr, DataKey.appUniqueId, isAutosave: true);
        }

        return idStr;
    }

    long GenerateAppUniqueId()
    {
        const long appTickModifier = 144396731822702704L;

        var date = System.DateTime.Now;
        long origId = date.Ticks;

        // Every bit set in the constant is forced on in the result, so ids differ only in the tick
        // bits the constant leaves clear.
        long changedId = origId | appTickModifier;

        return changedId;
    }
}
