/*
 * Applies a bundle's purchases dictionary to the current profile in one pass, then saves once.
 * Each known key is checked and applied in a fixed order: coins, double XP periods, character
 * unlocks, level sets, energy, double coin, full game. Values are unboxed to the kinds
 * ZGDfiBundleManager stores for each key.
 */
using System.Collections.Generic;
using JalriNor.Skeleton;

class ZGDfiBundlePurchaseController
{
    public ZGDfiBundlePurchaseController()
    {
    }

    /// <summary>
    /// Missing keys are skipped, and for the flag purchases only the presence of a key matters; the
    /// stored bool is never read.
    /// </summary>
    public void AddPurchases(Dictionary<ZGDfiBundlePurchaseNum, object> purchases)
    {
        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.Coin))
        {
            int coin = (int)purchases[ZGDfiBundlePurchaseNum.Coin];
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddCoins(coin);
        }

        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.DoubleXp1Week))
        {
            // Durations are in seconds: 7 days is 604800, 14 days is 1209600 and 30 days is
            // 2592000.
            ZGDfiMenuUtility.EnableDoubleXp(60 * 60 * 24 * 7);
        }

        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.DoubleXp2Week))
        {
            ZGDfiMenuUtility.EnableDoubleXp(60 * 60 * 24 * 14);
        }

        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.DoubleXpMonth))
        {
            ZGDfiMenuUtility.EnableDoubleXp(60 * 60 * 24 * 30);
        }

        // Unlocks run before level sets, so a level set in the same bundle applies to a character
        // unlocked just above.
        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.CharacterUnlock0))
        {
            DoUnlockCharacter(purchases, ZGDfiBundlePurchaseNum.CharacterUnlock0);
        }

        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.CharacterUnlock1))
        {
            DoUnlockCharacter(purchases, ZGDfiBundlePurchaseNum.CharacterUnlock1);
        }

        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.CharacterLevelSet0))
        {
            DoChangeCharacterLevel(purchases, ZGDfiBundlePurchaseNum.CharacterLevelSet0);
        }

        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.CharacterLevelSet1))
        {
            DoChangeCharacterLevel(purchases, ZGDfiBundlePurchaseNum.CharacterLevelSet1);
        }

        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.Energy))
        {
            int energy = (int)purchases[ZGDfiBundlePurchaseNum.Energy];
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddEnergy(energy);
        }

        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.DoubleCoin))
        {
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin = true;
        }
        
        if (purchases.ContainsKey(ZGDfiBundlePurchaseNum.FullGame))
        {
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isFullGamePrivilege = true;
            // Energy is filled right after the privilege is granted.
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.FillEnergy();
        }

        // A single save covers every change made above.
        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
    }

    //--------------------------------------------------------------------------
    // Private
    //--------------------------------------------------------------------------

    private static void DoChangeCharacterLevel(IDictionary<ZGDfiBundlePurchaseNum, object> purchases, ZGDfiBundlePurchaseNum purchaseNum)
    {
        ZGDfiCharacterLevelSetData levelSetData = (ZGDfiCharacterLevelSetData)purchases[purchaseNum];

        bool isMenuCharacterTypeUnlocked = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetIsCharacterUnlocked(levelSetData.characterType.ToGpCharacterType()) == true;
        int curLevel = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetLevel(levelSetData.characterType.ToGpCharacterType());

        // Nothing changes when the character is already at the target level.
        if (curLevel != levelSetData.level)
        {
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ChangeLevel(levelSetData.characterType.ToGpCharacterType(), levelSetData.level);

            int curTraitPoints = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetTraitPoints(levelSetData.characterType.ToGpCharacterType());
            // Trait points shift by the level difference: from level 3 with 2 points to level 7
            // gives 6 points. From level 7 with 5 points down to level 3 gives 1 point.
            int traitPoints = curTraitPoints + (levelSetData.level - curLevel);

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ChangeTraitPoints(levelSetData.characterType.ToGpCharacterType(), traitPoints);
        }
    }

    private static void DoUnlockCharacter(IDictionary<ZGDfiBundlePurchaseNum, object> purchases, ZGDfiBundlePurchaseNum purchaseNum)
    {
        // The value is boxed as a ZGDfiMenuCharacterType and reread by its numeric value, so the
        // two character enums must share numbering.
        NorroRel.ZCharacterType characterType = (NorroRel.ZCharacterType)(int)purchases[purchaseNum];
        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.UnlockCharacter(characterType, true);
    }
}
