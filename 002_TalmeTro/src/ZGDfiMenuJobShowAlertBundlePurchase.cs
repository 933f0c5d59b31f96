/// <summary>
/// Shows a purchase offer for one bundle and completes with whether the user bought it. The
/// constructor maps each bundle number to an alert prefab name. CoDoBegin runs on ZScheduleManager:
/// it reports the show event, creates the alert from the mapped prefab, registers this job as its
/// purchase delegate, and waits while the alert is shown. HandlePurchase reports acceptance or
/// decline, destroys the alert and fetches the result, while a plain button press in the alert
/// fetches false. A bundle number with no mapping makes the lookup throw KeyNotFoundException.
/// </summary>
internal class ZGDfiMenuJobShowAlertBundlePurchase : JalriNor.ZJobSimple<JalriNor.ZAnsSimple>, ZGDfiIBundlePurchaseDelegate
{
  private const int buttonIndexServerSelectCancel   = 0;
  private const int buttonIndexServerSelectOk       = 1;

  private readonly System.Collections.Generic.Dictionary<ZGDfiBundleNum, string>  _bundlePrefabs = 
    new System.Collections.Generic.Dictionary<ZGDfiBundleNum, string>();

  private readonly ZGDfiBundle                              _bundle;
  private ZGDfiAlertViewBundle                              _alertViewBundle;

  public ZGDfiMenuJobShowAlertBundlePurchase(ZGDfiBundle bundle)
  {
    _bundle                   = bundle;

    _bundlePrefabs.Add(ZGDfiBundleNum.BundleStarter1,   "alert_view_bundle_starter_1");
    _bundlePrefabs.Add(ZGDfiBundleNum.BundleStarter2,   "alert_view_bundle_starter_2");
    _bundlePrefabs.Add(ZGDfiBundleNum.BundleStarter3,   "alert_view_bundle_starter_3");

    _bundlePrefabs.Add(ZGDfiBundleNum.BundleNewSkill1,  "alert_view_bundle_new_skill_1");
    _bundlePrefabs.Add(ZGDfiBundleNum.BundleNewSkill2,  "alert_view_bundle_new_skill_2");
    
    _bundlePrefabs.Add(ZGDfiBundleNum.BundleLowEnergy1, "alert_view_bundle_low_energy_1");
    
    _bundlePrefabs.Add(ZGDfiBundleNum.BundleLooser1,    "alert_view_bundle_looser_1");
    
    _bundlePrefabs.Add(ZGDfiBundleNum.BundlePro1,       "alert_view_bundle_pro_1");
    _bundlePrefabs.Add(ZGDfiBundleNum.BundlePro2,       "alert_view_bundle_pro_2");
    
    _bundlePrefabs.Add(ZGDfiBundleNum.BundleDoubleCoin1,  "alert_view_bundle_double_coin_1");
    _bundlePrefabs.Add(ZGDfiBundleNum.BundleFullGame1,  "alert_view_bundle_full_game_1");
  }

  protected override void DoBegin()
  {
    JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
  }

  protected override JalriNor.ZAnsSimple CreateForceFetchAns(bool ansCode)
  {
    return new JalriNor.ZAnsSimple(ansCode);
  }

  private System.Collections.IEnumerator CoDoBegin()
  {
    ZGDfiEventDispatcher.sharedInstance.eventBundleShow.Invoke(_bundle.bundleNum.ToString());

    // The indexer throws for a bundleNum missing from the constructor's table.
    string            prefabName    = _bundlePrefabs[_bundle.bundleNum];

    ZGDfiAlertView alertView = ZGDfiAlertView.CreateAndShowBundle(
      _bundle,
      prefabName,
      delegate(ZGDfiAlertView view, int index)
      {
        // Any button press ends the job as not purchased. Purchases report through HandlePurchase
        // instead.
        Fetch(new JalriNor.ZAnsSimple(false));
      },
      0);
    _alertViewBundle = (ZGDfiAlertViewBundle)alertView;

    // The delegate is assigned right after creation, so HandlePurchase can only be reached once
    // _alertViewBundle is set.
    _alertViewBundle.bundlePurchaseDelegate = this;
    
    // Waits one frame per loop until the alert stops being shown.
    while(_alertViewBundle.isShown) 
    {
      yield return null;
    }
  }

  public void HandlePurchase(bool isPurchased)
  {
    if (isPurchased)
    {
      ZGDfiEventDispatcher.sharedInstance.eventBundleAccepted.Invoke(_bundle.bundleNum.ToString());
    }
    else
    {
      ZGDfiEventDispatcher.sharedInstance.eventBundleDeclined.Invoke(_bundle.bundleNum.ToString());
    }
   
    // Hides and destroys the alert before fetching, so the alert is gone when the caller gets the
    // result.
    _alertViewBundle.HideAndDestroy();
    Fetch(new JalriNor.ZAnsSimple(isPurchased));
  }
}
