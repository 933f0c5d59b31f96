/*
 * Ends the owner match master as soon as this stage begins.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Model;

using TalmeTro;

//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterStageEnd : ZGDfiMatchMasterStage
{
    //----------------------------------------------------------------------
    protected override void DoBegin(ZDirWay dirWay)
    {
        owner.End();
    }
}
