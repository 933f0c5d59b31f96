/*
 * Module that holds the chosen arena type, writes its arena number into the free-for-all mode
 * definition, and copies each selection into the scene manager's last menu config.
 */
using UnityEngine;
using NorroRel;
using TalmeTro;
using JalriNor.Skeleton;

internal class ZGDfiMatchMasterModuleArena : ZGDfiMatchMasterModule
{
    [SerializeField]
    private ZGDfiMenuArenaType _arenaType;

    public ZGDfiMatchMasterModuleArena()
    {
    }

    public ZGDfiMenuArenaType arenaType
    {
        get
        {
            return this._arenaType;
        }
    }

    protected override void DoAwake()
    {
        this.priority = ZGDfiMatchMasterModule.MatchMakerModulePriority.Default;
    }

    public override void SetupGpConfig(ZGpConfig gpConfig)
    {
        // The cast throws if modeDef is not an FfaDef, so a free-for-all definition must already
        // be in place.
        ZGpConfig.FfaDef ffaDef = (ZGpConfig.FfaDef)gpConfig.modeDef;
        ffaDef.arenaNum = this.arenaType.ToArenaNum();
    }

    public void SetArenaType(ZGDfiMenuArenaType arenaType)
    {
        this._arenaType = arenaType;
        ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.arenaType = arenaType;
    }
}
