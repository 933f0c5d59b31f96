using System.Collections;
using System.IO;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Data;
using JalriNor.Security;
using JalriNor.Skeleton;

/// <summary>
/// Holds the current profile. Its three sections (core, mission, league) are files under the
/// documents folder, encrypted like the app variables: the JSON is wrapped under protected_data with
/// a key made from the device id, so a file copied to another device does not decrypt there.
/// </summary>
internal class ZGDfiProfileManager : ZScriptGlob<ZGDfiProfileManager>
{
	private ZProfile _curProfile;

	public ZProfile curProfile { get { return _curProfile; } }

	public bool hasProfile { get { return _curProfile != null; } }

	public string profileName { get { return _curProfile.name; } }

	/// <summary>
	/// A template from Resources/Profile, e.g. "default_profile_core".
	/// </summary>
	public ZSection LoadTemplateFile( string templateName )
	{
		return ZSection.LoadFromResources( ZProfileKey.pathResourcesFolder + templateName );
	}

	public ZSection TryReadExistingProfileCore()
	{
		return TryReadFile( ZProfileKey.pathProfileFileName );
	}

	public ZSection TryReadExistingProfileMission()
	{
		return TryReadFile( ZProfileKey.pathProfileMissionFileName );
	}

	public ZSection TryReadExistingProfileLeague()
	{
		return TryReadFile( ZProfileKey.pathProfileLeagueFileName );
	}

	/// <summary>
	/// Makes the given core section (a ZSection) the current profile. A logged-in player's mission
	/// and league records come from the backend; the profile is set before Begin, because Begin
	/// calls back through curProfile. Then it is saved and eventProfileChanged is raised.
	/// </summary>
	public IEnumerator CoCreateProfile( object profileCore )
	{
		PlayerIOClient.DatabaseObject missionDbObject = null;
		PlayerIOClient.DatabaseObject leagueDbObject = null;
		ZGDfiLoginManager loginManager = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance;
		if( loginManager.isGuest == false )
		{
			ZJobMissionGetDbObject jobMission = new ZJobMissionGetDbObject( loginManager.playerId );
			yield return this.BeginAndWaitJob( jobMission );
			missionDbObject = jobMission.ans.profileAchDbObject;

			ZJobLeagueGetDbObject jobLeague = new ZJobLeagueGetDbObject( loginManager.playerId );
			yield return this.BeginAndWaitJob( jobLeague );
			leagueDbObject = jobLeague.ans.profileLeagueDbObject;
		}

		if( _curProfile != null )
		{
			_curProfile.End();
		}
		_curProfile = new ZProfile( (ZSection)profileCore, missionDbObject, leagueDbObject );
		_curProfile.Begin();
		Save();

		Debug.Log( "profile: " + profileName + ( loginManager.isGuest ? " (guest)" : "" ) + " is the current profile, saved encrypted to " + GetFilePath( ZProfileKey.pathProfileFileName ) );
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged( _curProfile );
	}

	public void Save()
	{
		SaveFile( _curProfile.coreSection, ZProfileKey.pathProfileFileName );
		SaveFile( _curProfile.missionSection, ZProfileKey.pathProfileMissionFileName );
		SaveFile( _curProfile.leagueSection, ZProfileKey.pathProfileLeagueFileName );
	}

	/// <summary>
	/// Ends the current profile and deletes its files, so the next login (a new guest too) starts
	/// from the templates or the backend records. Listeners of eventProfileChanged get null.
	/// </summary>
	public void DestroyProfile()
	{
		if( _curProfile != null )
		{
			_curProfile.End();
			_curProfile.DestroyProfileDbObject();
			_curProfile = null;
		}

		File.Delete( GetFilePath( ZProfileKey.pathProfileFileName ) );
		File.Delete( GetFilePath( ZProfileKey.pathProfileMissionFileName ) );
		File.Delete( GetFilePath( ZProfileKey.pathProfileLeagueFileName ) );

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged( null );
	}

	private string GetFilePath( string fileName )
	{
		return ZDataAux.mutableDataPath + ZProfileKey.pathStoreFolder + fileName + ZProfileKey.pathFileExtention;
	}

	/// <summary>
	/// Null when there is no file. A file that does not decrypt gives null too, and raises
	/// eventProfileDecryptFailed.
	/// </summary>
	private ZSection TryReadFile( string fileName )
	{
		ZSection section = ZSection.TryLoadFromFile( GetFilePath( fileName ) );
		if( section != null && section.HasValue<string>( ZProfileKey.protectedData ) )
		{
			string jsonStr = ZCryptUtility.DecryptStrBase64( section.GetValue<string>( ZProfileKey.protectedData ), GetPassword() );
			section = ZSection.TryCreateFromJson( jsonStr );
			if( section == null )
			{
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileDecryptFailed();
			}
		}
		return section;
	}

	private void SaveFile( ZSection section, string fileName )
	{
		string dataInProtectionFormat = ZCryptUtility.EncryptStrBase64( section.Serialize(), GetPassword() );
		ZSection protectedSection = new ZSection();
		protectedSection.SetupValue( dataInProtectionFormat, ZProfileKey.protectedData );
		protectedSection.Save( GetFilePath( fileName ) );
	}

	private string GetPassword()
	{
		// The same device-bound key as ZGDfiAppVariablesManager.
		return SystemInfo.deviceUniqueIdentifier + "_SALT_PLACEHOLDER";
	}
}
