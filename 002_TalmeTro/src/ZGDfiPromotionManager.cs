using FF.Utility;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;

/// <summary>
/// The premium bank's promotion: at most one runs at a time, kept in the profile (its number and the
/// process "processs_promotion_activated"). When its time is over it is closed; a new one is told
/// to the player once, at the next start of the menu.
/// </summary>
internal class ZGDfiPromotionManager : ZScriptGlob<ZGDfiPromotionManager>
{
	/// <summary>
	/// How long a promotion runs, in seconds: one day.
	/// </summary>
	const int _promotionSeconds = 24 * 60 * 60;

	public class Promotion
	{
		public readonly ZGDfiPromotionNum promotionNum;

		public Promotion(ZGDfiPromotionNum promotionNum)
		{
			this.promotionNum = promotionNum;
		}
	}

	/// <summary>
	/// The running promotion, or null when there is none or no profile.
	/// </summary>
	public Promotion promotion
	{
		get
		{
			if (!ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile) {
				return null;
			}
			ZGDfiPromotionNum num = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.curPromotionNum;
			return num == ZGDfiPromotionNum.None ? null : new Promotion(num);
		}
	}

	protected override void DoPostLoad()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPromotionActivatedProcessEnd += OnPromotionActivatedProcessEnd;
	}

	/// <summary>
	/// Shows the running promotion when it has not been shown yet.
	/// </summary>
	public void TryShowAvailablePromotion()
	{
		Promotion curPromotion = promotion;
		if (curPromotion != null && ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.shouldTryShowPromotionPrompt) {
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.shouldTryShowPromotionPrompt = false;
			string enumId = curPromotion.promotionNum.ToEnumId();
			ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(
				ZLocUtility.String("menu_bank_promotion_" + enumId),
				ZLocUtility.String("menu_bank_promotion_desc_" + enumId),
				-1,
				true,
				ZLocUtility.String("menu_btn_ok"));
			jobShowAlert.Begin();
		}
	}

	/// <summary>
	/// Developer HUD: starts the promotion that follows the previous one, when none runs.
	/// </summary>
	public void TryActivatePromotionDHud()
	{
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile && promotion == null) {
			ZProfile profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
			ZGDfiPromotionNum num = (ZGDfiPromotionNum)((int)profile.prevPromotionNum % (int)ZGDfiPromotionNum.DoubleXpMonth + 1);
			profile.EnableProfilePromotion(num, ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc, _promotionSeconds);
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.shouldTryShowPromotionPrompt = true;
		}
	}

	void OnPromotionActivatedProcessEnd()
	{
		if (promotion != null) {
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.DisableProfilePromotion();
		}
	}
}
