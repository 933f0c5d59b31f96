/*
 * Step that ends on the first character-unlock event from the dispatcher. It listens only between
 * DoBegin and DoEnd.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitCharacterUnlock :
    ZGDfiActionSimple
{
    protected override void DoBegin ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventFtueCharacterUnlocked += OnFtueCharacterUnlocked;
    }

    protected override void DoEnd ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventFtueCharacterUnlocked -= OnFtueCharacterUnlocked;
    }

    private void OnFtueCharacterUnlocked (NorroRel.ZCharacterType characterType)
    {
        // The reported character type is ignored, so any unlock ends the step.
        End ();
    }
}
