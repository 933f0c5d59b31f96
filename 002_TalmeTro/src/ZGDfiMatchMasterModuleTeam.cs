using UnityEngine;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Skeleton;
using TalmeTro;


//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterModuleTeam : ZGDfiMatchMasterModule
{
    //----------------------------------------------------------------------
    // OVERRIDEN PROCEDURES
    //----------------------------------------------------------------------
    public override void SetupGpConfig(NorroRel.ZGpConfig gpConfig)
    {
    }
}
