/*
 * Daily reward alert view whose start hook, DoStart, is overridden to do nothing.
 */
using UnityEngine;

class ZGDfiAlertViewDailyReward : ZGDfiAlertView
{
    //--------------------------------------------------------------------------
    // Protected
    //--------------------------------------------------------------------------

    protected override void DoStart()
    {
    }
}
