/*
 * Shows a coin total in a label and counts it up toward a new target while a sound plays. AddValue
 * turns the target into a pending delta measured against the shown count and restarts
 * CoDoAnimation. After the inherited delay, that coroutine moves one GetDeltaPerTick chunk per
 * frame from the delta into the count until the delta is zero. The curCoinCount setter rewrites
 * the label on every change, so DoStart must find lbl_coin before InitCoinCount runs.
 */
using System.Collections;
using UnityEngine;

internal class ZGDfiMenuEgmCoinControl : ZGDfiAnimatedWidget
{
    public AudioSource audioAddCoin;

    private int curCoinCount
    {
        get { return _curCoinCount; }
        set
        {
            _curCoinCount = value;
            _label.text = string.Format("{0}", _curCoinCount);
        }
    }

    private int _coinDelta;
    private int _curCoinCount;
    private ZGDfiLabel _label;
    private bool _isMute;

    public bool isMute
    {
        get { return _isMute; }
        set
        {
            _isMute = value;
            if (_isMute)
            {
                audioAddCoin.Stop();
            }
        }
    }

    protected override void DoStart()
    {
        var trCoinCount = transform.Find("lbl_coin");
        _label = trCoinCount.GetComponent<ZGDfiLabel>();

        InitCoinCount();
    }

    public void AddValue(int coinCount)
    {
        // Stopping the running animation first keeps two loops from draining _coinDelta at once.
        // The new delta is measured from the count shown right now, so a restart carries on from
        // there.
        StopCoroutine("CoDoAnimation");

        var coinDeltaCount = coinCount;
        _coinDelta = coinDeltaCount - curCoinCount;
        StartCoroutine("CoDoAnimation");
    }

    private IEnumerator CoDoAnimation()
    {
        yield return new WaitForSeconds(delay);

        if (!isMute)
        {
            audioAddCoin.Play();
        }

        var deltaCoinInitial = _coinDelta;
        while (_coinDelta != 0)
        {
            yield return null;

            var deltaCoinPerTick = ZGDfiMenuTools.GetDeltaPerTick(deltaCoinInitial, _coinDelta, duration);
            ChangeCoinCount(deltaCoinPerTick);
        }

        audioAddCoin.Stop();
    }

    private void InitCoinCount()
    {
        curCoinCount = 0;
        _coinDelta = 0;
    }

    private void ChangeCoinCount(int curCoinDelta)
    {
        curCoinCount += curCoinDelta;
        // Taking from the delta exactly what was added to the count keeps curCoinCount plus
        // _coinDelta equal to the target. For example, AddValue(100) from 30 gives a delta of 70,
        // and the loop ends only once all 70 have moved and the label reads 100.
        _coinDelta -= curCoinDelta;
    }
}
