/*
 * Hosts the menu banner slot. Show takes a banner from ZGDfiInnerAdManager, parents it here and
 * makes this object its purchase delegate; Hide destroys it. Clicks come back through
 * HandleBannerClick, which runs a purchase or free-coin job as a coroutine. A successful purchase,
 * a character unlock or enabling double XP swaps the shown banner for a fresh pick.
 */
using System.Collections;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuBannerController : MonoBehaviour, ZGDfiIMenuBannerPurchaseDelegate
{
    public AudioSource soundPurchaseComplete;

    private ZGDfiMenuBanner _banner;
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
    private bool _isShown;

    public ZGDfiMenuBannerController()
        : base()
    {
    }

    public void Start()
    {
        GameObject goContext = GameObject.Find("!context");
        _dataStorageCharacter = goContext.GetComponent<ZGDfiMenuDataStorageCharacter>();
        _jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();

        // Removed again in OnDestroy. Both handlers reload the banner because an unlocked
        // character or an active boost drops that offer from the candidate list.
        ZGDfiEventDispatcher.sharedInstance.eventCharacterUnlock += OnCharacterUnlock;
        ZGDfiEventDispatcher.sharedInstance.eventDoubleXpEnable += OnDoubleXpEnable;
    }

    public void OnDestroy()
    {
        // Unsubscribes only while the dispatcher instance still exists.
        if (ZGDfiEventDispatcher.hasInstance)
        {
            ZGDfiEventDispatcher.sharedInstance.eventCharacterUnlock -= OnCharacterUnlock;
            ZGDfiEventDispatcher.sharedInstance.eventDoubleXpEnable -= OnDoubleXpEnable;
        }
    }

    public void Show()
    {
        _banner = GetBanner();
        _banner.transform.parent = transform;
        // Reset after reparenting so the banner sits at this slot's origin at unit scale.
        _banner.transform.localScale = Vector3.one;
        _banner.transform.localPosition = Vector3.zero;
        _isShown = true;
    }

    public void Hide()
    {
        _banner.transform.parent = null;
        Destroy(_banner.gameObject);
        _banner = null;
        _isShown = false;
    }

    private ZGDfiMenuBanner GetBanner()
    {
        ZGDfiMenuBanner banner = ZGDfiInnerAdManager.sharedInstance.GetBanner();
        banner.goPurchaseDelegate = gameObject;
        return banner;
    }

    private IEnumerator CoPurchase(ZGDfiMenuBannerType bannerType)
    {
        ZIJob jobPurchase = _jobPurchaseFactory.CreateJobPurchaseBanner(bannerType);
        jobPurchase.Begin();

        // Polls once per frame until the job has a result; a failed purchase leaves the current
        // banner in place.
        while (!jobPurchase.isFetched)
        {
            yield return null;
        }

        if (jobPurchase.isSuccessful)
        {
            ReloadBanner();
        }
    }

    private IEnumerator CoAddFreeCoin()
    {
        ZGDfiMenuJobAddFreePremium jobAddFreePremium = new ZGDfiMenuJobAddFreePremium();
        yield return this.BeginAndWaitJob(jobAddFreePremium);
    }

    /// <summary>
    /// Does nothing while hidden; otherwise replaces the banner with a new pick from the current
    /// profile.
    /// </summary>
    private void ReloadBanner()
    {
        if (_isShown)
        {
            Hide();
            Show();
        }
    }

    private void OnCharacterUnlock(NorroRel.ZCharacterType zCharacterType)
    {
        ReloadBanner();
    }

    private void OnDoubleXpEnable()
    {
        ReloadBanner();
    }

    /// <summary>
    /// The free-coin banner runs its own job instead of a purchase job.
    /// </summary>
    public void HandleBannerClick(ZGDfiMenuBannerType bannerType)
    {
        if (bannerType == ZGDfiMenuBannerType.AddFreeCoin)
        {
            StartCoroutine(CoAddFreeCoin());
        }
        else
        {
            StartCoroutine(CoPurchase(bannerType));
        }
    }
}
