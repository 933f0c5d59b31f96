/*
 * Central holder for PlayerIO. On load it creates a child GameObject with a host component,
 * initializes the PlayerIO Unity client with it, and builds the config from the app id constant.
 * It stores the anonymous and registered clients that other code assigns, and holds two job
 * containers, a rival queue and a parallel set, which Update ticks each frame with the rivals
 * first.
 */
using System;
using UnityEngine;
using PlayerIOClient;

using JalriNor;
using JalriNor.Skeleton;
using TalmeTro.PlayerIo;

public class ZGDfiPlayerIoManager : ZScriptGlob<ZGDfiPlayerIoManager>
{
    //Fields

    ZPlayerIoConfig _config = null;

    Client _anonymousClient = null;
    Client _registeredClient = null;

    /// <summary>
    /// Rival jobs are queued together with the execute callback the container will invoke.
    /// </summary>
    ZJobContainerQueue<ZIPlayerIoQuRival> _jobsRival = new ZJobContainerQueue<ZIPlayerIoQuRival>();
    ZJobContainerSet<ZIPlayerIoJobParallel> _jobsParallel = new ZJobContainerSet<ZIPlayerIoJobParallel>();


    //Override

    protected override void DoLoad()
    {
        var go = new GameObject("player_io");
        var comp = go.AddComponent<ZPlayerIoHost>();
        go.transform.parent = this.transform;

        PlayerIOClient.PlayerIO.UnityInit(comp);

        _config = new ZPlayerIoConfig(TalmeTro.ZConst.playerIoAppId);
    }


    //Propety

    public PlayerIOClient.Client registeredClient
    {
        set { _registeredClient = value; }
        get { return _registeredClient; }
    }

    public PlayerIOClient.Client anonymousClient
    {
        set { _anonymousClient = value; }
        get { return _anonymousClient; }
    }

    public ZPlayerIoConfig config
    {
        get
        {
            return _config;
        }
    }

    //Methods

    public void ScheduleParallelJob(ZIPlayerIoJobParallel qu)
    {
        _jobsParallel.Add(qu);
    }

    public void ScheduleRivalJob(ZIPlayerIoQuRival qu, Action funcExecute)
    {
        _jobsRival.Add(qu, funcExecute);
    }

    //Ticks

    public void Update()
    {
        _jobsRival.TickContainer();
        _jobsParallel.TickContainer();
    }

    /// <summary>
    /// An empty component that exists only to be handed to PlayerIO.UnityInit.
    /// </summary>
    private sealed class ZPlayerIoHost : MonoBehaviour
    {
    }
}
