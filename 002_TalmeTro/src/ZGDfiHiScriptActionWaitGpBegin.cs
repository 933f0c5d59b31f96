/*
 * Condition step that is met once a gameplay controller exists and has begun; a null from TryFind
 * means keep waiting.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitGpBegin :
    ZGDfiActionConditionWait
{
    protected override bool CheckForCondition ()
    {
        var isGpBegin = true;

        var gp = ZGDfiGpController.TryFind ();

        var isGpReady = gp != null && gp.isBegun == isGpBegin;

        return isGpReady;
    }
}
