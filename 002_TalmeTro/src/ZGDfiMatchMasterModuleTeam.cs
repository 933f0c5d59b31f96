using UnityEngine;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Skeleton;
using TalmeTro;

using HashROW = JalriNor.Model.Table.HashROW;
using HashRowDictionary = System.Collections.Generic.Dictionary<int, JalriNor.Model.Table.HashROW>;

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
