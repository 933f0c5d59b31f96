/// <summary>
/// Saves the profile, then one frame later compares the character's current level with the level
/// given at construction. If the level rose, it shows a level-up alert that lists the summed
/// premium reward, trait points, and an unlocked feature when there is one. If not, the job fetches
/// success at once. A button click fetches the clicked index, and a forced fetch hides and destroys
/// the alert.
/// </summary>
internal class ZGDfiMenuJobTryShowAlertLevelUp : JalriNor.ZJobSimple<ZGDfiJobShowAlert.Ans>
{
  private NorroRel.ZCharacterType            _characterType;
  
  private readonly int                          _initialLevel;
  private ZGDfiAlertView                        _alertView;

  public ZGDfiMenuJobTryShowAlertLevelUp(
    NorroRel.ZCharacterType            characterType,
    int                                   initialLevel)
  {
    _characterType        = characterType;

    _initialLevel         = initialLevel;
  }

  protected override void DoBegin()
  {
    ZGDfiProfileManager.sharedInstance.Save();
    JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
  }

  protected override void DoForceFetch(ZGDfiJobShowAlert.Ans ans, ref JalriNor.ZIJob restoringJob)
  {
    // A forced fetch before the alert exists would leave _alertView null here. _alertView is
    // assigned when the level-up alert is created.
    _alertView.HideAndDestroy();
    // Cleared so the alertView property no longer returns the destroyed view.
    _alertView = null;
  }

  protected override ZGDfiJobShowAlert.Ans CreateForceFetchAns(bool ansCode)
  {
    // A button index of -1 marks an answer that no button click produced.
    return new ZGDfiJobShowAlert.Ans(ansCode, -1);
  }

  public ZGDfiAlertView alertView
  {
    get {return _alertView;}
  }

  private System.Collections.IEnumerator CoDoBegin()
  {
    // Waits one frame before reading the level, after the save in DoBegin.
    yield return null;

    int newLevel = ZGDfiProfileManager.sharedInstance.curProfile.GetLevel(_characterType);
    if (_initialLevel < newLevel)
    {
      int premiumPerLevel = 0;
      int passedLevels = newLevel - _initialLevel;
      string unlockedFeatureId = null;

      // For example, from 3 to 5 the loop runs i = 5, then 4, and sums both rewards. Because the
      // loop counts down, a feature found at level 4 replaces one found at level 5.
      if (passedLevels > 1)
      {
        for (int i = newLevel; i > _initialLevel; i--)
        {
          premiumPerLevel += TalmeTro.ZConst.GetPremiumPerLevelReward(i);

          string featureId = TalmeTro.ZConst.GetUnlockedFeatureId(i);
          if (featureId != null)
          {
            unlockedFeatureId = featureId;
          }
        }
      }
      else
      {
        premiumPerLevel       = TalmeTro.ZConst.GetPremiumPerLevelReward(newLevel);
        unlockedFeatureId     = TalmeTro.ZConst.GetUnlockedFeatureId(newLevel);
      }

      ZGDfiLocalizedString levelUpTitle                   = 
        TalmeTro.ZLocUtility.String("alert_view_title_level_up");
      ZGDfiLocalizedString levelUpMessage                 =
        TalmeTro.ZLocUtility.StringFormat("alert_view_message_level_up", new object[] {newLevel});
      
      ZGDfiLocalizedString levelUpPremium                 =
        TalmeTro.ZLocUtility.StringFormat("alert_view_message_level_up_premium", new object[]
        {
          premiumPerLevel
        });
      
      ZGDfiLocalizedString levelUpTraitPoints             =
        TalmeTro.ZLocUtility.String("alert_view_message_level_up_trait_points");
      // Stays null when no feature unlocked and is passed to the alert as null.
      ZGDfiLocalizedString levelUpUnlockedFeatureMessage  = null;
      if (unlockedFeatureId != null)
      {
        ZGDfiLocalizedString levelUpUnlockedFeature       = TalmeTro.ZLocUtility.String(unlockedFeatureId);
        levelUpUnlockedFeatureMessage = TalmeTro.ZLocUtility.StringFormat(
          "alert_view_message_level_up_unlocked_feature", new object[] {levelUpUnlockedFeature.text});
      }

      _alertView = ZGDfiAlertView.CreateAndShowLevelUpgrade(
        levelUpTitle,
        levelUpMessage,
        levelUpPremium,
        levelUpTraitPoints,
        levelUpUnlockedFeatureMessage,
        OnAlertViewButtonClick,
        -1,
        new ZGDfiLocalizedString[]
        {
          TalmeTro.ZLocUtility.String("menu_btn_ok")
        });
    }
    else
      Fetch(new ZGDfiJobShowAlert.Ans(true, -1));
  }

  private void OnAlertViewButtonClick(
    ZGDfiAlertView    alertView,
    int               btnIndex)
  {
    // Completes the job as successful, carrying the index of the clicked button.
    this.Fetch(new ZGDfiJobShowAlert.Ans(true, btnIndex));
  }
}
