/*
 * Animates XP into a slider and a localized label, with a sound, a first-win-of-the-day container
 * swap and a not-earned label. AddValue sets the bar scale, swaps the containers, hides the
 * not-earned label and restarts CoDoAnimation. After the inherited delay, that coroutine feeds
 * GetDeltaPerTick chunks into curXpCount until _xpDelta is zero. It then stops the sound and shows
 * the not-earned label only when isBoostingXp was false.
 */
using System.Collections;
using UnityEngine;

internal class ZGDfiMenuEgmXpControl : ZGDfiAnimatedWidget
{
    public AudioSource audioAddXp;
    public GameObject containerBaseXpNormal;
    public GameObject containerBaseXpFwotd;

    private int _xpDelta;
    private int _curXpCount;
    private float _progressBarLength;
    private float _progressBarStep;

    private ZGDfiLabel _lblNotEarned;
    private UISlider _sliderXp;
    private ZGDfiLabel _lblXp;
    private bool _shouldShowLblNotEarned;
    private bool _shouldShowFwotd;
    private bool _isMute;

    private int curXpCount
    {
        get { return _curXpCount; }
        set
        {
            _curXpCount = value;
            // The bar fills by _progressBarStep per XP point. Init runs from DoStart, before any
            // AddValue has set a step, so the slider starts at 0.
            _sliderXp.sliderValue = _progressBarStep * _curXpCount;
            _lblXp.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("common_format_string",
                new[] {(object) _curXpCount}));
        }
    }

    public bool isMute
    {
        get { return _isMute; }
        set
        {
            _isMute = value;
            if (_isMute)
            {
                audioAddXp.Stop();
            }
        }
    }

    protected override void DoStart()
    {
        var trSliderXp = transform.Find("slider_xp");
        _sliderXp = trSliderXp.GetComponent<UISlider>();

        var trXp = transform.Find("lbl_xp");
        _lblXp = trXp.GetComponent<ZGDfiLabel>();

        var trNotEarned = transform.Find("lbl_not_earned");
        _lblNotEarned = trNotEarned.GetComponent<ZGDfiLabel>();

        Init();
    }

    public void AddValue(int xpCount, bool isBoostingXp, bool isFirstWinOfDay)
    {
        // The bar length comes from the saved profile's flag, not from the isBoostingXp argument,
        // which only decides the not-earned label. Boosting fills the whole bar (1), otherwise
        // half of it (0.5).
        _progressBarLength = ZGDfiProfileManager.sharedInstance.curProfile.isBoostingXp ? 1f : 0.5f;
        _shouldShowLblNotEarned = !isBoostingXp;
        _lblNotEarned.transform.gameObject.SetActive(false);

        containerBaseXpNormal.SetActive(!isFirstWinOfDay);
        containerBaseXpFwotd.SetActive(isFirstWinOfDay);
        _shouldShowFwotd = isFirstWinOfDay;

        StopCoroutine("CoDoAnimation");
        // The step spreads the bar length over the awarded amount. For example, 40 XP without
        // boosting gives 0.5 / 40 = 0.0125, so the slider reads 0.5 when the count reaches 40.
        _progressBarStep = _progressBarLength / xpCount;

        var xpDeltaCount = xpCount;
        _xpDelta = xpDeltaCount - curXpCount;
        StartCoroutine("CoDoAnimation");
    }

    private IEnumerator CoDoAnimation()
    {
        yield return new WaitForSeconds(delay);

        if (!isMute)
        {
            audioAddXp.Play();
        }

        var deltaXpInitial = _xpDelta;
        while (_xpDelta != 0)
        {
            yield return null;

            var deltaXpPerTick = ZGDfiMenuTools.GetDeltaPerTick(deltaXpInitial, _xpDelta, duration);
            ChangeXpCount(deltaXpPerTick);
        }

        audioAddXp.Stop();
        _lblNotEarned.transform.gameObject.SetActive(_shouldShowLblNotEarned);
    }

    private void Init()
    {
        curXpCount = 0;
        _xpDelta = 0;
    }

    private void ChangeXpCount(int curXpDelta)
    {
        curXpCount += curXpDelta;
        _xpDelta -= curXpDelta;
    }
}
