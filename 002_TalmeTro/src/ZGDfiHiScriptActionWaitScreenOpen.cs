/*
 * Step that ends when the dispatcher reports the start of a menu screen of the configured
 * screenType. It listens only between DoBegin and DoEnd.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitScreenOpen :
    ZGDfiActionSimple
{
    public ZGDfiMenuScreenType screenType;

    protected override void DoBegin ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart += OnMenuScreenStart;
    }

    protected override void DoEnd ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart -= OnMenuScreenStart;
    }

    private void OnMenuScreenStart (ZGDfiMenuScreenType canvasType)
    {
        // Screens of any other type leave the step waiting.
        if (screenType == canvasType) {
            End ();
        }
    }
}
