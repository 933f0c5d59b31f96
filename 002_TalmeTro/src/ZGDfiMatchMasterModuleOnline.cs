/*
 * Marks the match as a network game. It keeps a room name, and when the gameplay config is set up
 * it sets the medium to Network and attaches a fresh NetworkDef that carries that name. The
 * get-into-room stage later reads this definition back.
 */
using UnityEngine;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Model;
using TalmeTro;

using JalriNor.Photon;
using SyviLia.Photon;


//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterModuleOnline : ZGDfiMatchMasterModule
{
    //----------------------------------------------------------------------
    private string _roomName;

    //----------------------------------------------------------------------
    // OVERRIDEN PROCEDURES
    //----------------------------------------------------------------------
    protected override void DoAwake()
    {
        // Sets the module's priority to Default as soon as it wakes.
        priority = ZGDfiMatchMasterModule.MatchMakerModulePriority.Default;
    }

    //----------------------------------------------------------------------
    public override void SetupGpConfig(NorroRel.ZGpConfig gpConfig)
    {
        gpConfig.mediumType = NorroRel.ZMediumType.Network;
        // A new definition is made on each call, so any previous medium definition on the config
        // is replaced and only the room name is set here.
        var mediumDef = new NorroRel.ZGpConfig.NetworkDef();
        mediumDef.roomName = roomName;
        gpConfig.mediumDef = mediumDef;
    }

    //----------------------------------------------------------------------
    // SETTER/GETTER
    //----------------------------------------------------------------------
    public string roomName { get { return _roomName; } set { _roomName = value; } }
}
