/*
 * Shows a level label and an XP slider and can animate XP gains. Setting curXpCount scales the
 * slider by the current level's level-up XP, so the level must be set before the XP. ChangeXpCount
 * moves XP from the pending _xpDelta into the count and rolls it into the next level.
 * CoDoAnimation calls ChangeXpCount once per frame after the delay.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/Profile/ZGDfiMenuProfileXpControl")]
internal class ZGDfiMenuProfileXpControl : ZGDfiAnimatedWidget
{
    private const float progressBarLength = 1F;

    private int _xpDelta;

    private int _curXpCount;
    private int _curLevel;

    private UISlider _sliderXp;
    private ZGDfiLabel _lblLevel;

    private int curXpCount
    {
        get
        {
            return _curXpCount;
        }
        set
        {
            _curXpCount = value;
            // Example: a level-up need of 200 and a count of 50 give 1/200 × 50 = 0.25 on the
            // slider.
            float progressBarLenthPerXp = progressBarLength / TalmeTro.ZConst.GetLevelupXp(curLevel);
            _sliderXp.sliderValue = progressBarLenthPerXp * _curXpCount;
        }
    }

    private int curLevel
    {
        get
        {
            return _curLevel;
        }
        set
        {
            _curLevel = value;
            _lblLevel.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("common_format_string", _curLevel));
        }
    }

    protected override void DoStart()
    {
        {
            var tr = transform.Find("slider_xp");
            _sliderXp = tr.GetComponent<UISlider>();
        }
        {
            var tr = transform.Find("lbl_level");
            _lblLevel = tr.GetComponent<ZGDfiLabel>();
        }
    }

    protected override void DoOnDestroy()
    {
        if (JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.hasInstance
        && JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile)
        {
        }
    }

    private IEnumerator CoDoAnimation(int initialLevel)
    {
        yield return new WaitForSeconds(delay);

        int deltaXpInitial = _xpDelta;

        // Loops until _xpDelta is exactly zero, so the per-tick steps must add up to the full
        // initial delta.
        while (_xpDelta != 0)
        {
            yield return null;

            int deltaXpPerTick = ZGDfiMenuTools.GetDeltaPerTick(deltaXpInitial, _xpDelta, duration);

            ChangeXpCount(deltaXpPerTick);
        }
    }

    private void Init(int level, int xpCount)
    {
        curLevel = level;
        curXpCount = xpCount;
        _xpDelta = 0;
    }
    
    private void ChangeXpCount(int curXpDelta)
    {
        curXpCount += curXpDelta;
        _xpDelta -= curXpDelta;
        int levelXp = TalmeTro.ZConst.GetLevelupXp(curLevel);

        // Example: 100 needed, 90 held, +20 gives 110, so the level rises by one and 10 carries
        // over. The level is raised first so the slider is rescaled by the new level's need. One
        // call raises the level at most once.
        if (curXpCount >= levelXp)
        {
            curLevel++;
            curXpCount = curXpCount - levelXp;
        }
    }
}
