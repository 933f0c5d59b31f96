/*
 * Takes one energy for the match unless the profile has the full-game privilege, then passes on in
 * the same direction. A screen click also passes on in the clicked direction.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Model;

using TalmeTro;

//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterStageEnergySpend : ZGDfiMatchMasterStage
{
    //----------------------------------------------------------------------
    protected override void DoBegin(ZDirWay dirWay)
    {
        if (!ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isFullGamePrivilege)
        {
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.RemoveEnergy(1);
            // Saving right after the deduction keeps the spent energy in the stored profile.
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }

        owner.SwitchStage(this, dirWay);
    }

    //----------------------------------------------------------------------
    protected override void DoEnd()
    {
    }

    //----------------------------------------------------------------------
    protected override ZIJob DoCancel()
    {
        return null;
    }

    //----------------------------------------------------------------------
    public override bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null)
    {
        owner.SwitchStage(this, dirWay);
        // Reports the click as handled after switching the stage.
        return true;
    }
}
