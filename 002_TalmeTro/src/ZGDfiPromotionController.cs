using JalriNor.Skeleton;
using TalmeTro;

/// <summary>
/// Gives a premium pack purchase the extra of the promotion it was bought under. A promotion
/// serves one purchase: it then ends ahead of its time.
/// </summary>
class ZGDfiPromotionController
{
	public void AddPromotion(ZGDfiPromotionNum promotionNum, int premiumCount)
	{
		ZProfile profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
		switch (promotionNum) {
		case ZGDfiPromotionNum.PremiumX2:
			profile.AddPremium(premiumCount * ZConst.promotionPremiumX2AddMult);
			break;
		case ZGDfiPromotionNum.PremiumX3:
			profile.AddPremium(premiumCount * ZConst.promotionPremiumX3AddMult);
			break;
		case ZGDfiPromotionNum.PremiumX4:
			profile.AddPremium(premiumCount * ZConst.promotionPremiumX4AddMult);
			break;
		case ZGDfiPromotionNum.Character:
			ZGDfiMenuUtility.UnlockRandomCharacter();
			break;
		case ZGDfiPromotionNum.DoubleXpMonth:
			ZGDfiMenuUtility.EnableDoubleXp(ZConst.doubleXp2Time);
			break;
		default:
			return;
		}

		profile.promotionIsCompleteAheadTime = true;
		ZProfileProcess process = profile.TryGetProcess("processs_promotion_activated");
		if (process != null) {
			process.ForceEnd();
		}
	}
}
