/*
 * Stores app settings, counters and login data in one key-value section and keeps it on disk as an
 * encrypted JSON file. DoLoad reads a read-only default section from Resources and a current
 * section from the mutable data path, and it must run before any property is used. Reads look in
 * the current section first, then in the defaults, copying any default they use into the current
 * section and saving it. Writes change the current section and usually save at once. Each save
 * serializes the whole section, encrypts it with a key built from the device identifier, and
 * writes it under a single protected_data key.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Data;
using JalriNor.Social;
using JalriNor.Photon;
using JalriNor.Security;
using FF.Utility;

public class ZGDfiAppVariablesManager : JalriNor.Skeleton.ZScriptGlob<ZGDfiAppVariablesManager>
{
	/// <summary>
	/// Added to ZDataAux.mutableDataPath to form the full path of the saved file.
	/// </summary>
	private const string _pathInDocuments = "/Variables/app_variables.json";

	/// <summary>
	/// Resources path, without an extension, of the bundled default values.
	/// </summary>
	private const string _pathInResources = "Variables/app_variables";

	private ZSection _dataSectionDefault;

	/// <summary>
	/// In memory this stays unencrypted: SaveData encrypts a copy and does not replace this field.
	/// </summary>
	private ZSection _dataSectionCurrent;

	public ZGDfiAppVariablesManager()
	{

	}

	protected override void DoLoad()
	{
		_dataSectionDefault = ZSection.LoadFromResources(_pathInResources);
		// If the file is missing or cannot be decrypted, this field ends up as the same object as
		// the defaults. Values set after that also change the in-memory defaults.
		_dataSectionCurrent = LoadDataFromFile(dataFilePath, _dataSectionDefault);   
	}
	public bool isMusicMute
	{
		get
		{
			return GetValueOrDefault<bool>(DataKey.isMusicMute);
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
			return GetValueOrDefault<bool>(DataKey.isSoundMute);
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
			return GetValueOrDefault<bool>(DataKey.isDefCharParam);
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
			return GetValueOrDefault<bool>(DataKey.isAndroidRated);
		}
		set
		{
			SetValue(value, DataKey.isAndroidRated);
		}
	}

	public bool wasAndroidRateSuggested
	{
		get
		{
			return GetValueOrDefault<bool>(DataKey.wasAndroidRateSuggested);
		}
		set
		{
			SetValue(value, DataKey.wasAndroidRateSuggested);
		}
	}
	
	public ZPhotonServerRegion lastServer
	{
		get
		{
			string idStr = GetValueOrDefault<string>(DataKey.photonServer);
			// The value is stored as an enum id string. A missing or unknown id gives Us.
			return (ZPhotonServerRegion)ZEnumUtility.TryFromEnumId(typeof(ZPhotonServerRegion), idStr, ZPhotonServerRegion.Us);
		}
		set
		{
			SetValue<string>(ZEnumUtility.ToEnumId(value), DataKey.photonServer);
		}
	}
	
	public int matchesCount
	{
		get
		{
			return GetValueOrDefault<int>(DataKey.matchesCount);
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
			return GetValueOrDefault<int>(DataKey.sessionsCount);
		}
		set
		{
			SetValue<int>(value, DataKey.sessionsCount);
		}
	}
	
	public ZGDfiMenuCharacterType lastCharacter
	{
		get
		{
			string idStr = GetValueOrDefault<string>(DataKey.lastCharacter);
			// A missing or unknown id gives Wolf.
			return (ZGDfiMenuCharacterType)ZEnumUtility.TryFromEnumId(typeof(ZGDfiMenuCharacterType), idStr, ZGDfiMenuCharacterType.Wolf);
		}
		set
		{
			SetValue<string>(ZEnumUtility.ToEnumId(value), DataKey.lastCharacter);
		}
	}
	
	public string lastBoostId
	{
		get
		{
			return GetValueOrDefault<string>(DataKey.lastBoost);
		}
		set
		{
			SetValue<string>(value, DataKey.lastBoost);
		}
	}
	
	public bool lastSyncResult
	{
		get
		{
			return GetValueOrDefault<bool>(DataKey.lastSyncResult);
		}
		set
		{
			SetValue<bool>(value, DataKey.lastSyncResult);
		}
	}
	
	public string appUniqueId
	{
		get
		{
			// A read can write: the first read of an empty id creates a new id and saves it.
			return GetAppUniqueId();
		}
		set
		{
			SetValue<string>(value, DataKey.appUniqueId);
		}
	}
	
	public bool shouldTryShowPromotionPrompt
	{
		get
		{
			return GetValueOrDefault<bool>(DataKey.shouldTryShowPromotionPrompt);
		}
		set
		{
			SetValue<bool>(value, DataKey.shouldTryShowPromotionPrompt);
		}
	}

	public bool isButtonsControls
	{
		get
		{
			return GetValueOrDefault<bool>(DataKey.isButtonsControl);
		}
		set
		{
			SetValue<bool>(value, DataKey.isButtonsControl);
		}
	}
	
	public void SetCredentials(string email, string password)
	{
		// Autosave is off here, so the password write below saves both values in one file write.
		SetValue<string>(email, DataKey.userEmail, false);
		SetValue<string>(password, DataKey.userPassword);
	}
	
	public void GetCredentials(out string outEmail, out string outPassword)
	{
		outEmail = GetValueOrDefault<string>(DataKey.userEmail);
		outPassword = GetValueOrDefault<string>(DataKey.userPassword);
	}

	public bool GetIsFbFrienInvited(string friendId)
	{
		// Invites are kept as a nested section under fbFriendInvites, keyed by friend id.
		bool result = _dataSectionCurrent.HasKey(DataKey.fbFriendInvites, friendId);
		return result;
	}

	public System.DateTime GetFbFriendInviteTime(string friendId)
	{
		// Check GetIsFbFrienInvited first. The stored text comes from DateTime.ToString in
		// SetFbFriendInviteTime, and DateTime.Parse reads it back using the current culture.
		string idStr = _dataSectionCurrent.GetValue<string>(DataKey.fbFriendInvites, friendId);
		System.DateTime result = System.DateTime.Parse(idStr);
		return result;
	}
	
	public void SetFbFriendInviteTime(string friendId, System.DateTime time)
	{
		_dataSectionCurrent.SetupValue(time.ToString(), DataKey.fbFriendInvites, friendId);
		SaveData(_dataSectionCurrent, dataFilePath);
	}

	private string dataFilePath
	{
		get
		{
			return ZDataAux.mutableDataPath + _pathInDocuments;
		}
	}

	ZSection LoadDataFromFile(string path, ZSection defaultSection)
	{
		ZSection section = ZSection.TryLoadFromFile(path);
		// A file without protected_data is used as it is, unencrypted.
		if(section != null && section.HasValue<string>(DataKey.protectedData)) 
		{
			section = TryDecrypt(section); 
		}
		// Reached when the file is absent or TryDecrypt returned null.
		if(section == null)
		{
			section = defaultSection;
		}
		return section;
	}

	TValue GetValueOrDefault<TValue>(string key)
	{
		TValue result = default(TValue);
		// Example: on the first run, music_mute exists only in the defaults. That read copies the
		// value into the current section and saves the file, and later reads find it in the
		// current section. If neither section has the key, default(TValue) is returned (false, 0
		// or null) and nothing is saved.
		if(_dataSectionCurrent.HasValue<TValue>(key))
		{
			result = _dataSectionCurrent.GetValue<TValue>(key);
		}
		else if(_dataSectionDefault.HasValue<TValue>(key))
		{
			result = _dataSectionDefault.GetValue<TValue>(key);
			_dataSectionCurrent.SetupValue<TValue>(result, key);
			SaveData(_dataSectionCurrent, dataFilePath);
		}
		else
		{
		}
		
		return result;
	}
	
	void SetValue<TValue>(TValue value, string key, bool isAutosave = true)
	{
		_dataSectionCurrent.SetupValue<TValue>(value, key);
		if(isAutosave)
		{
			SaveData(_dataSectionCurrent, dataFilePath);
		}
	}
	
	/// <summary>
	/// The whole current section is written on each save, not only the key that changed.
	/// </summary>
	void SaveData(ZSection sectionToSave, string path)
	{
		sectionToSave = Encrypt(sectionToSave);
		sectionToSave.Save(path);
	}	
	
	ZSection TryDecrypt(ZSection section)
	{
		string dataInProtectionFormat = section.GetValue<string>(DataKey.protectedData);
		// The key depends on the device identifier, so a file copied from another device is
		// decrypted with a different key. It then falls back to the defaults.
		string jsonStr = ZCryptUtility.DecryptStrBase64(dataInProtectionFormat, GetPassword());
		ZSection resultSection = ZSection.TryCreateFromJson(jsonStr);
		// The warning fires when resultSection is null, for example when the decrypted text is not
		// valid JSON.
		ZDebug.Warning(resultSection != null, "Cannot decrypt app variables data section");
		return resultSection;
	}
	
	ZSection Encrypt(ZSection section)
	{
		string jsonStr = section.Serialize();
		string dataInProtectionFormat = ZCryptUtility.EncryptStrBase64(jsonStr, GetPassword());
		// The file holds only this wrapper section, with one key whose value is the Base64
		// ciphertext.
		ZSection resultSection = new ZSection();
		resultSection.SetupValue(dataInProtectionFormat, DataKey.protectedData);
		return resultSection;
	}

	string GetPassword()
	{
		string result = SystemInfo.deviceUniqueIdentifier + "_SALT_PLACEHOLDER";
		return result;
	}

	string GetAppUniqueId()
	{
		string result = GetValueOrDefault<string>(DataKey.appUniqueId);
		if(string.IsNullOrEmpty(result))
		{
			result = GenerateAppUniqueId().ToString();
			SetValue<string>(result, DataKey.appUniqueId);
		}
		return result;
	}

	long GenerateAppUniqueId()
	{
		// Takes the current local tick count and ORs it with a fixed mask. Every bit set in the
		// mask is therefore set in the result.
		long result = System.DateTime.Now.Ticks;
		result = result | 144396731822702704L;
		return result;
	}
	
	/// <summary>
	/// These strings are the JSON keys in the saved file and in the defaults. Renaming one makes
	/// stored values for it unreadable, so reads fall back to the defaults.
	/// </summary>
	private class DataKey
	{
		public const string protectedData = "protected_data";
		public const string userEmail = "e_mail";
		public const string userPassword = "password";
		public const string photonServer = "photon_server";
		public const string isMusicMute = "music_mute";
		public const string isSoundMute= "sound_mute";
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
		public const string isButtonsControl = "buttons_control";
	}
}
