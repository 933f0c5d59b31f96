/*
 * Checks energy before a match. With at least one energy the stage passes straight on in the same
 * direction. Otherwise a coroutine shows the energy-fill alert and waits for it. A failed
 * purchase, or a purchase that leaves zero energy, sends the flow backward. A successful fill
 * leaves the stage waiting until a screen click switches it in the clicked direction.
 */
using UnityEngine;
using System.Collections;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Model;

using TalmeTro;

//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterStageEnergyCheck : ZGDfiMatchMasterStage
{
    //----------------------------------------------------------------------
    // FIELDS
    //----------------------------------------------------------------------
    private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;

    //----------------------------------------------------------------------
    // OVERRIDEN PROCEDURES
    //----------------------------------------------------------------------
    protected override void DoBegin(ZDirWay dirWay)
    {
        // The purchase factory is fetched from the "!context" object on each Begin.
        _jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();

        // For example, 0 energy starts the fill coroutine, while 1 or more moves on at once.
        if (1 <= ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount)
        {
            owner.SwitchStage(this, dirWay);
        }
        else
        {
            StartCoroutine(CoEnergyFill());
        }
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
        // Any click moves the flow in the clicked direction and reports that the click was
        // handled.
        owner.SwitchStage(this, dirWay);
        return true;
    }

    //----------------------------------------------------------------------
    private IEnumerator CoEnergyFill()
    {
        if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount < 6)
        {
            var jobPurchaseEnergy = new ZGDfiMenuJobShowAlertEnergyFill(_jobPurchaseFactory, true);
            jobPurchaseEnergy.Begin();

            while (!jobPurchaseEnergy.isFetched)
            {
                yield return null;
            }

            // For example, a successful purchase that leaves 3 energy takes neither branch, so the
            // stage stays begun until TryHandleScreenWayClick switches it.
            if (!jobPurchaseEnergy.isSuccessful)
            {
                owner.SwitchStage(this, ZDirWay.Backward);
            }
            else if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount == 0)
            {
                owner.SwitchStage(this, ZDirWay.Backward);
            }
        }
    }
}
