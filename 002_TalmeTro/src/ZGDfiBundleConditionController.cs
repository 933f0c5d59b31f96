/*
 * Decides whether a bundle offer may be proposed to the current profile. IsBundleAvailable runs
 * two stages: a precondition drawn from the bundle data section and the profile's rejected
 * bundles, their rejection times and accepted chains, then the bundle's own test, looked up from
 * the table the constructor fills. The tests read the profile manager, time manager and menu
 * controller singletons on each call and keep no state here, so the same bundle can pass at one
 * moment and fail at the next.
 */
using System;
using System.Collections.Generic;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;
using FF.Plugin;
using TalmeTro;
using FF.Utility;

internal class ZGDfiBundleConditionController
{
	/// <summary>
	/// Each bundle number is added once; Add throws on a repeat, and a number missing here makes
	/// IsBundleAvailable throw KeyNotFoundException once its precondition passes.
	/// </summary>
	public ZGDfiBundleConditionController ()
	{
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleStarter1, IsStarter1Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleStarter2, IsStarter2Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleStarter3, IsStarter3Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleNewSkill1, IsNewSkill1Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleNewSkill2, IsNewSkill2Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleLowEnergy1, IsLowEnergy1Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleLooser1, IsLoser1Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundlePro1, IsPro1Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundlePro2, IsPro2Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleDoubleCoin1, IsDoubleCoin1Condition);
		_bundleProposeConditions.Add (ZGDfiBundleNum.BundleFullGame1, IsFullGame1Condition);
	}

	private readonly Dictionary<ZGDfiBundleNum, Func<bool>> _bundleProposeConditions =
		new Dictionary<ZGDfiBundleNum, Func<bool>> ();

	public bool IsBundleAvailable (ZGDfiBundleNum bundleNum)
	{
		bool result = false;
		
		bool isPreconditionAccepted = IsPreconditionAccepted (bundleNum);
		
		// The bundle's own test runs only after the precondition passes, so its profile reads are
		// skipped for blocked bundles.
		if (isPreconditionAccepted) {
			Func<bool> func = _bundleProposeConditions [bundleNum];
			result = func ();
		}

		return result;
	}

	private static bool IsPreconditionAccepted (ZGDfiBundleNum bundleNum)
	{
		bool result = false;
		
		ZSection dataBundle = ZDataUtility.GetData (ZDataKey.dataBundle);
		
		string bundleNumStr = ZEnumUtility.ToEnumId (bundleNum);
		ZSection dataBundles = dataBundle.GetValue<ZSection> (bundleNumStr);
		
		bool isBundleChainAccepted = IsBundleChainAccepted (dataBundles);
		
		// A bundle whose chain type the profile has already accepted never passes this
		// precondition.
		if (!isBundleChainAccepted) {
			
			Dictionary<string, DateTime> bundlesRejected = 
				ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.bundlesRejected;

			// A rejected bundle comes back only if no bundle names it as parent and its own
			// cool_down_day has run out; a rejected bundle with a child never passes this
			// precondition again.
			if (bundlesRejected.ContainsKey (bundleNumStr)) {
				
				bool isLastInTheChain = IsLastInTheChain (dataBundle, bundleNumStr);
				
				if (isLastInTheChain) {
					DateTime bundleRejectTime = bundlesRejected [bundleNumStr];
					int coolDownDays = dataBundles.GetValue<int> ("cool_down_day");
					int coolDownSeconds = ZGDfiMenuUtility.GetTotalSeconds (coolDownDays);
					
					bool isCoolDownTimeExpired = 
						IsCoolDownTimeExpired (bundleRejectTime, coolDownSeconds);
					
					if (isCoolDownTimeExpired) {
						result = true;
					}
				}
				
			} else {
				// A bundle never rejected and with no parent is allowed; one with a parent waits
				// until that parent was rejected and the parent's cool-down has passed. Example: B
				// with parent A of 2 days stays hidden until A is rejected, then passes once more
				// than 2 days' worth of seconds have elapsed.
				string bundleParentNumStr = dataBundles.GetValue<string> (TalmeTro.ZDataKey.bundleParent);
				
				if (string.IsNullOrEmpty (bundleParentNumStr)) {
					result = true;
				} else {
					ZSection dataBundleParent = 
						dataBundle.GetValue<ZSection> (bundleParentNumStr);
					
					int coolDownDays = dataBundleParent.GetValue<int> (TalmeTro.ZDataKey.bundleCoolDownDay);
					
					int coolDownSeconds = ZGDfiMenuUtility.GetTotalSeconds (coolDownDays);
					
					if (bundlesRejected.ContainsKey (bundleParentNumStr)) {
						
						DateTime bundleRejectTime = bundlesRejected [bundleParentNumStr];
						
						bool isCoolDownTimeExpired = 
							IsCoolDownTimeExpired (bundleRejectTime, coolDownSeconds);
						
						if (isCoolDownTimeExpired) {
							result = true;
						}
					}
					
				}

			}
			
		}

		return result;
	}

	private static bool IsBundleChainAccepted (ZSection dataBundle)
	{
		List<string> bundlesChainsAccepted = 
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.bundlesChainsAccepted;

		string chainType = dataBundle.GetValue<string> (TalmeTro.ZDataKey.bundleChainType);

		bool result = bundlesChainsAccepted.FindIndex (delegate(string item) {
			return item == chainType;
		}) != -1;

		return result;
	}

	/// <summary>
	/// Scans every bundle in the section; true when none has this bundle's number as its parent, so
	/// a bundle that no other extends counts as last.
	/// </summary>
	private static bool IsLastInTheChain (ZSection dataBundles, string bundleNumStr)
	{
		bool result = true;

		foreach (string bundleNum in dataBundles.allKeys) {
			
			ZSection dataBundle = dataBundles.GetValue<ZSection> (bundleNum);
			
			string bundleParentValueStr = dataBundle.GetValue<string> (TalmeTro.ZDataKey.bundleParent);

			if (bundleNumStr == bundleParentValueStr) {
				result = false;
				break;
			}
		}

		return result;
	}

	private static bool IsCoolDownTimeExpired (DateTime bundleRejectTime, int coolDownSeconds)
	{
		// A cool-down of zero or less never expires; otherwise expiry is strictly after reject
		// time plus the seconds, measured with the time manager's UTC now. Example: with 3600 s,
		// exactly 3600 s after rejection is not yet expired, 3601 s is.
		bool result = coolDownSeconds > 0
            && ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc.Ticks 
			> bundleRejectTime.AddSeconds (coolDownSeconds).Ticks;

		return result;
	}

	/// <summary>
	/// Starter1 adds energy of 2 or less to Starter2's checks with a higher premium cap; Starter3
	/// instead needs two or more locked characters.
	/// </summary>
	private static bool IsStarter1Condition ()
	{
		return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 420 
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isBoostingXp 
			&& ZGDfiMenuUtility.IsLockedCharacterExist ()
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount <= 2;
	}

	private static bool IsStarter2Condition ()
	{
		return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 378 
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isBoostingXp 
			&& ZGDfiMenuUtility.IsLockedCharacterExist ();
	}

	private static bool IsStarter3Condition ()
	{
		return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 288 
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isBoostingXp 
			&& ZGDfiMenuUtility.GetLockedCharacters ().Count >= 2;
	}

	private static bool IsNewSkill1Condition ()
	{
		int maxCharacterLevel = ZGDfiMenuUtility.GetMaxCharacterLevel ();

		// Only at exactly level 20, 30 or 40; a top level of 25 or 41 fails.
		return (maxCharacterLevel == 20 || maxCharacterLevel == 30 || maxCharacterLevel == 40)
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coinCount < 10000
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 231; 
	}

	private static bool IsNewSkill2Condition ()
	{
		return !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin
		&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coinCount < 20000
		&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 243; 
	}

	private static bool IsLowEnergy1Condition ()
	{
		// Requires more than 20 finished online matches, so exactly 20 is not enough.
		return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.counterMatchFinishedOnline > 20
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount == 0
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 120;
	}

	private static bool IsLoser1Condition ()
	{
		return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.counterMatchFinishedOnline > 20
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.counterMatchLooseSeqOnline >= 3
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 255;
	}

	private static bool IsPro1Condition ()
	{
		int maxCharacterLevel = ZGDfiMenuUtility.GetMaxCharacterLevel ();
		
		// Pro1 adds a character level of at least 10 and a higher premium cap (330) to Pro2's
		// checks.
		return maxCharacterLevel >= 10
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 330
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isBoostingXp
				&& ZGDfiMenuUtility.IsLockedCharacterExist ()
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin;
	}

	private static bool IsPro2Condition ()
	{
		return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 288
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isBoostingXp
				&& ZGDfiMenuUtility.IsLockedCharacterExist ()
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin;
	}

	private static bool IsDoubleCoin1Condition ()
	{
		// isExist is checked first, so Find runs only when a menu controller exists; the offer
		// passes only while its Bank screen is shown.
		return ZScriptController<ZGDfiMenuController>.isExist
			&& ZScriptController<ZGDfiMenuController>.Find ().IsScreenShown (ZGDfiMenuScreenType.Bank)
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isFullGamePrivilege
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 1692;
	}

	private static bool IsFullGame1Condition ()
	{
		// Same Bank-screen gate as DoubleCoin1.
		return ZScriptController<ZGDfiMenuController>.isExist
			&& ZScriptController<ZGDfiMenuController>.Find ().IsScreenShown (ZGDfiMenuScreenType.Bank)
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isFullGamePrivilege
			&& ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.premiumCount < 567
			&& !ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin;
	}
}
