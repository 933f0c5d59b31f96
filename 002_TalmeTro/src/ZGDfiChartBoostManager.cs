/*
 * Caches and shows Chartboost interstitials. On load it attaches the SDK component to a child
 * object and subscribes to its events, then schedules a first cache attempt. Locations the SDK
 * reports as cached queue up in _cachedLocations, and TryShowInterstitial pops them until one
 * still has an ad. A scheduled attempt waits 10 s and caches Default only if nothing is cached or
 * queued. A flag stops two waits from overlapping, and on Ouya every SDK call is skipped.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using JalriNor.Skeleton;

using ChartboostSDK;

public class ZGDfiChartBoostManager : ZScriptGlob<ZGDfiChartBoostManager>
{
    //--------------------------------------------------------------------------
    // Private
    //--------------------------------------------------------------------------

    private bool _isCacheScheduled = false;

    /// <summary>
    /// FIFO of locations reported cached; entries can go stale and are discarded when shown.
    /// </summary>
    private List<CBLocation> _cachedLocations = new List<CBLocation>();

    //--------------------------------------------------------------------------
    // Coroutines
    //--------------------------------------------------------------------------

    private IEnumerator CoWaitAndTryCacheInterstitial(CBLocation location)
    {
        // Set before the wait, so TryScheduleCacheProcess ignores further requests until this
        // attempt ends.
        _isCacheScheduled = true;

        yield return new WaitForSeconds(10.0f);

        // Skips caching when Default already has an ad or any cached location is still queued.
        if (!HasCachedInterstitial(location) && _cachedLocations.Count == 0)
        {
            StartCacheProcces(location);
        }

        _isCacheScheduled = false;
    }

    //--------------------------------------------------------------------------
    // Protected
    //--------------------------------------------------------------------------

    protected override void DoLoad()
    {
        GameObject chartBoostInstance = new GameObject();
        chartBoostInstance.transform.parent = transform;
        // The SDK component lives on a child of this manager's object.
        chartBoostInstance.AddComponent<Chartboost>();

        // A failed load schedules another attempt after the 10 s wait.
        Chartboost.didFailToLoadInterstitial += OnDidFailToLoadInterstitialEvent;
        Chartboost.didDismissInterstitial += OnDidDismissInterstitialEvent;
        Chartboost.didCloseInterstitial += OnDidCloseInterstitialEvent;
        Chartboost.didClickInterstitial += OnDidClickInterstitialEvent;
        Chartboost.didCacheInterstitial += OnDidCacheInterstitialEvent;
        Chartboost.didDisplayInterstitial += OnDidDisplayInterstitialEvent;
    }

    protected override void DoPostLoad()
    {
        TryScheduleCacheProcess();
    }

    //--------------------------------------------------------------------------
    // Public
    //--------------------------------------------------------------------------

    public bool TryShowInterstitial()
    {
        bool isShowed = false;
        // Drops queued entries that no longer have an ad; at most one interstitial is shown per
        // call.
        while (_cachedLocations.Count > 0)
        {
            CBLocation location = _cachedLocations[0];
            _cachedLocations.RemoveAt(0);
            if (HasCachedInterstitial(location))
            {
                ShowInterstitial(location);
                isShowed = true;
                break;
            }
        }

        // Caching is scheduled again whether or not anything was shown.
        TryScheduleCacheProcess();
        return isShowed;
    }

    public void TryScheduleCacheProcess()
    {
        if (!_isCacheScheduled)
        {
            StartCoroutine(CoWaitAndTryCacheInterstitial(CBLocation.Default));
        }
    }

    public void StartCacheProcces(CBLocation location)
    {
        if (!ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya())
        {
            Chartboost.cacheInterstitial(location);
        }
    }

    public void ShowInterstitial(CBLocation location)
    {
        if (!ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya())
        {
            Chartboost.showInterstitial(location);
        }
    }

    public bool HasCachedInterstitial(CBLocation location)
    {
        bool isCahced = false;
        if (!ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya())
        {
            // On Ouya this stays false, so nothing is ever reported as cached there.
            isCahced = Chartboost.hasInterstitial(location);
        }
        return isCahced;
    }

    //--------------------------------------------------------------------------
    // Event Handlers
    //--------------------------------------------------------------------------

    private void OnDidFailToLoadInterstitialEvent(CBLocation location, CBImpressionError error)
    {
        TryScheduleCacheProcess();
    }

    private void OnDidDismissInterstitialEvent(CBLocation location)
    {
    }

    private void OnDidCloseInterstitialEvent(CBLocation location)
    {
    }

    private void OnDidClickInterstitialEvent(CBLocation location)
    {
    }

    private void OnDidCacheInterstitialEvent(CBLocation location)
    {
        // The same location can be queued more than once if it is reported cached repeatedly.
        _cachedLocations.Add(location);
    }

    private void OnDidDisplayInterstitialEvent(CBLocation location)
    {
    }
}
