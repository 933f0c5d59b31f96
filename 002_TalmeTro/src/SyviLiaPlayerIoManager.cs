/*
 * Sets up PlayerIO once on load and runs its database and login jobs each frame. DoLoad puts an
 * empty MonoBehaviour on a child GameObject, hands it to PlayerIO.UnityInit and builds the config
 * from the app id. The anonymous and registered clients are stored here but assigned by outside
 * code. Rival jobs and parallel jobs sit in two separate containers, and Update ticks the rival
 * container first, then the parallel one.
 */
using UnityEngine;
using JalriNor.Skeleton;
using PlayerIOClient;
using JalriNor;
using TalmeTro;
using TalmeTro.PlayerIo;

public class SyviLiaPlayerIoManager: ZScriptGlob<SyviLiaPlayerIoManager>
{
	private ZPlayerIoConfig _config;
	private Client _anonymousClient;
	private Client _registeredClient;
	private ZJobContainerQueue<ZIPlayerIoQuRival> _jobsRival = new ZJobContainerQueue<ZIPlayerIoQuRival>();
	private ZJobContainerSet<ZIPlayerIoJobParallel> _jobsParallel = new ZJobContainerSet<ZIPlayerIoJobParallel>();

	protected override void DoLoad()
	{
		GameObject go = new GameObject("player_io");
		// ZPlayerIoHost has no members; it only gives PlayerIO.UnityInit a MonoBehaviour to run
		// on.
		MonoBehaviour behavior = go.AddComponent<ZPlayerIoHost>();
		// Parenting the host under this manager keeps it in the same hierarchy, so it is destroyed
		// together with the manager.
		go.transform.parent = transform;
		
		PlayerIO.UnityInit(behavior);
		//Initializes playerIO system
		_config = new ZPlayerIoConfig(ZConst.playerIoAppId);
	}
	
	public Client registeredClient
	{
		get { return _registeredClient; }
		set { _registeredClient = value; }
	}
	
	public Client anonymousClient
	{
		get { return _anonymousClient; }
		set { _anonymousClient = value; }
	}

	public ZPlayerIoConfig config 
	{
		get { return _config; }
	}
	
	public void ScheduleParallelJob(ZIPlayerIoJobParallel qu)
	{
		_jobsParallel.Add(qu);
	}
	/// <summary>
	/// funcExecute is stored with the job in the rival queue and is not run here.
	/// </summary>
	public void ScheduleRivalJob(ZIPlayerIoQuRival qu, System.Action funcExecute)
	{
		_jobsRival.Add(qu, funcExecute);
	}
	
	public void Update()
	{
		_jobsRival.TickContainer();
		_jobsParallel.TickContainer();
	}

	private sealed class ZPlayerIoHost : MonoBehaviour
	{
	}
}
