/*
 * Dev-only login that signs in as a guest with a saved or template profile, then unlocks one
 * character. DevLogin runs this as a coroutine that waits for profile creation and for a current
 * profile before touching it.
 */
using System.Collections;
using NorroRel;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;

internal class ZGDfiDevManager : ZScriptGlob<ZGDfiDevManager> {
	#region Properties
	#endregion

	#region Public and protected methods
	public ZGDfiDevManager() {

	}

	protected override void DoLoad() {
		ZDebug.eventPreAssertException += OnAssert;
	}

	public void DevLogin() {
		StartCoroutine(CoDevLogin());
	}
	#endregion

	#region Events
	#endregion

	#region Core and internal methods
	private void OnAssert(string message) {
		if (!_isAlertShown) {
		}
	}

	private void OnClickAlertButton(ZGDfiAlertView alertView, int buttonIndex) {
		_isAlertShown = false;
	}

	private IEnumerator CoDevLogin() {
		ZDebug.Warning(message:"Dev login");
		// A stored profile core is used if one exists, and the bundled template is only the
		// fallback.
		var profile = ZGDfiProfileManager.sharedInstance.TryReadExistingProfileCore();
		if (profile == null) {
			profile = ZGDfiProfileManager.sharedInstance.LoadTemplateFile("default_profile_core");
		}
		ZGDfiLoginManager.sharedInstance.LogIn(ZGDfiLoginManager.State.LoggedInGuest, null, null);
		yield return StartCoroutine(ZGDfiProfileManager.sharedInstance.CoCreateProfile(profile));

		// Polls once per frame until curProfile is set, because the unlock below dereferences it.
		while (ZGDfiProfileManager.sharedInstance.curProfile == null) {
			yield return null;
		}

		// Unlock gp character type
		var gpCharacterType = ZCharacterType.Wolf;
		if (!ZGDfiProfileManager.sharedInstance.curProfile.GetIsCharacterUnlocked(gpCharacterType)) {
			ZGDfiProfileManager.sharedInstance.curProfile.UnlockCharacter(gpCharacterType, true);
		}
	}
	#endregion

	#region Fields
	bool _isAlertShown;
	#endregion
}
