/*
 * Single shared Photon connection manager: it owns the PhotonPeer, receives its callbacks as
 * IPhotonPeerListener, and runs queued network jobs. Update ticks the jobs, pumps the peer with
 * Service and feeds elapsed real time to the statistics. Callbacks raised during Service pass
 * every event and operation response to all running jobs, then tick again. Jobs hold the state
 * lock while they change the connection state, and Tick marks a dropped connection Disconnected
 * only when nobody holds it. The room list is rebuilt from room-list events and handed to
 * subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Hashtable = System.Collections.Hashtable;

using JalriNor;
using JalriNor.Photon;
using JalriNor.Skeleton;

public class JalriNorPhotonManager : ZScriptGlob<JalriNorPhotonManager>, IPhotonPeerListener
{
	#region member variable
	
	private PhotonPeer _photonPeer;
	
	private ZPhotonConfig _photonConfig;
	
	/// <summary>
	/// Changed only through ChangePhotonState; Tick sets it to Disconnected when the peer has
	/// dropped.
	/// </summary>
	private ZPhotonState _photonState;
	
	/// <summary>
	/// Set by LockPhotonState and cleared by UnlockPhotonState, whichever object does the
	/// unlocking.
	/// </summary>
	private object _photonStateOwner;
	
	private ZPhotonStatistics _photonStatistics;
	
	private event System.Action<ExitGames.Client.Photon.EventData> _eventReceiveEvent;
	
	private event System.Action _eventConnectionLost;
	
	private event System.Action<ExitGames.Client.Photon.StatusCode> _eventStatusChange;
	
	private event System.Action<IEnumerable<ZPhotonRoomInfo>> _eventRoomListUpdate;
	
	/// <summary>
	/// Rival jobs sit in a family queue and parallel jobs in a set; Tick ticks both, and both
	/// receive every Photon callback.
	/// </summary>
	private JalriNor.ZJobContainerFamilyQueue<ZIPhotonJobFamilyRival> _jobsRival =
		new JalriNor.ZJobContainerFamilyQueue<ZIPhotonJobFamilyRival>();
	
	private JalriNor.ZJobContainerSet<ZIPhotonJobParallel> _jobsParallel =
		new JalriNor.ZJobContainerSet<ZIPhotonJobParallel>();
	
	private ZLocker _photonStateLocker = new ZLockerTrigger();
	
	private List<ZPhotonRoomInfo> _roomList = new List<ZPhotonRoomInfo>();
	
	#endregion
	
	#region method
	
	#region Unity
	
	private void Update()
	{
		// Tick runs before Service, and runs again inside any callback that Service dispatches.
		Tick();
		_photonPeer.Service();
		_photonStatistics.Update(JalriNor.ZTime.realDt);
	}
	
	#endregion

	protected override void DoPostLoad ()
	{
		// The region read here is the one ServerResetup writes, and it decides the master server
		// URL.
		ZPhotonServerRegion serverRegion = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer;
		string masterServer = serverRegion.ToUrl();
		string appId = TalmeTro.ZConst.photonAppId;
		string appVersion = TalmeTro.ZConst.photonAppVersion;
		_photonConfig = new ZPhotonConfig(masterServer, appId, appVersion);
		
		OnConfigUpdate();
	}
	
	public PhotonPeer photonPeer
	{
		get
		{
			return _photonPeer;
		}
	}
	
	public ZPhotonConfig photonConfig
	{
		get
		{
			return _photonConfig;
		}
	}
	
	public ZPhotonState photonState
	{
		get
		{
			return _photonState;
		}
	}
	
	public bool isPhotonStateLocked
	{
		get
		{
			return _photonStateLocker.isLocked;
		}
	}
	
	public ZPhotonStatistics photonStatistics
	{
		get
		{
			return _photonStatistics;
		}
	}
	
	public object photonStateOwner
	{
		get
		{
			return _photonStateOwner;
		}
	}
	
	public List<ZPhotonRoomInfo> roomList
	{
		get
		{
			return _roomList;
		}
	}
	
	public event System.Action<ExitGames.Client.Photon.EventData> eventReceiveEvent
	{
		add
		{
			_eventReceiveEvent += value;
		}
		remove
		{
			_eventReceiveEvent -= value;
		}
	}
	
	public event System.Action eventConnectionLost
	{
		add
		{
			_eventConnectionLost += value;
		}
		remove
		{
			_eventConnectionLost -= value;
		}
	}
	
	public event System.Action<ExitGames.Client.Photon.StatusCode> eventStatusChange
	{
		add
		{
			_eventStatusChange += value;
		}
		remove
		{
			_eventStatusChange -= value;
		}
	}
	
	public event System.Action<IEnumerable<ZPhotonRoomInfo>> eventRoomListUpdate
	{
		add
		{
			_eventRoomListUpdate += value;
		}
		remove
		{
			_eventRoomListUpdate -= value;
		}
	}
	
	public void ServerResetup(ZPhotonServerRegion serverRegion)
	{
		ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer = serverRegion;
		_photonConfig.masterServer = serverRegion.ToUrl();
		
		OnConfigUpdate();
	}
	
	public void ScheduleParallelJob(ZIPhotonJobParallel job)
	{
		_jobsParallel.Add(job);
	}
	
	public void ScheduleRivalJob(ZIPhotonJobFamilyRival job, System.Action funcExecute)
	{
		_jobsRival.Add(job, funcExecute);
	}
	
	public void LockPhotonState(object owner)
	{
		// Jobs take this lock while changing state, which holds off the disconnection check in
		// Tick.
		_photonStateLocker.Lock();
		_photonStateOwner = owner;
	}
	
	public void UnlockPhotonState(object owner)
	{
		_photonStateLocker.Unlock();
		_photonStateOwner = null;
	}
	
	public void ChangePhotonState(ZPhotonState newState, object owner)
	{
		_photonState = newState;
	}
	
	private void Tick()
	{
		// Example: the peer drops while the state is GameServerRoom and no job holds the lock, so
		// the state becomes Disconnected; if a job holds the lock, the check waits for a later
		// Tick.
		if(isPhotonStateLocked == false
			&& _photonState != ZPhotonState.Disconnected
			&& _photonPeer.PeerState == ExitGames.Client.Photon.PeerStateValue.Disconnected)
		{
			LockPhotonState(this);
			ChangePhotonState(ZPhotonState.Disconnected, this);
			UnlockPhotonState(this);
		}
		
		// Rival jobs are ticked before parallel jobs on every Tick.
		_jobsRival.TickContainer();
		_jobsParallel.TickContainer();
	}
	
	private IEnumerable<ZIPhotonJob> GetRunningJobs()
	{
		// Enumerated lazily, rival jobs first and then parallel jobs, at the moment a callback
		// walks them.
		foreach(ZIPhotonJobFamilyRival rivalJob in _jobsRival)
		{
			yield return rivalJob;
		}
		
		foreach(ZIPhotonJobParallel parallelJob in _jobsParallel)
		{
			yield return parallelJob;
		}
	}
	
	/// <summary>
	/// Merges the received entries into the known rooms; an entry flagged as removed drops
	/// its room. The table keys are room names.
	/// </summary>
	private void UpdateRoomList(Hashtable roomHashtable)
	{
		foreach(DictionaryEntry pair in roomHashtable)
		{
			string roomName = (string)pair.Key;
			Hashtable roomInfoHashtable = (Hashtable)pair.Value;
			// Any older entry with the same name is removed first, so an update replaces a room
			// instead of duplicating it.
			_roomList.RemoveAll(x => x.roomName == roomName);
			// A missing IsRemoved flag counts as false, so the room is kept.
			if(!ZPhotonUtility.TryGetDataField(roomInfoHashtable, ZPhotonRoomKey.IsRemoved, false))
			{
				ZPhotonRoomInfo roomInfo = new ZPhotonRoomInfo(roomName, roomInfoHashtable);
				_roomList.Add(roomInfo);
			}
		}
		
		if(_eventRoomListUpdate != null)
		{
			// Subscribers receive the live list rather than a copy.
			_eventRoomListUpdate(_roomList);
		}
	}
	
	private void OnConfigUpdate()
	{
		// A new UDP peer and fresh statistics replace the old ones; no connection is opened here.
		_photonPeer = new PhotonPeer(this, ConnectionProtocol.Udp);
		_photonStatistics = new ZPhotonStatistics();
	}
	
	#region photon callback
	
	public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message)
	{
		
	}
	
	public void OnEvent(ExitGames.Client.Photon.EventData eventData)
	{
		// Every running job sees the event before the manager ticks and before external
		// subscribers do.
		using(IEnumerator<ZIPhotonJob> ie = GetRunningJobs().GetEnumerator())
		{
			while(ie.MoveNext())
			{
				ie.Current.OnPhotonEvent(eventData);
			}
		}
		Tick();
		
		if(_eventReceiveEvent != null)
		{
			_eventReceiveEvent(eventData);
		}
		
		switch((ZPhotonEventCode) eventData.Code)
		{
		case ZPhotonEventCode.GetRoomListRival:
		case ZPhotonEventCode.GetRoomList:
			// Both room list event codes carry the table under the GameList key; the whole list
			// (230) replaces the known rooms, an update (229) only changes them.
			if(eventData.Code == ZPhotonEventCode.RoomList)
			{
				_roomList.Clear();
			}
			Hashtable roomHashtable = (Hashtable)eventData.Parameters[(byte)ZPhotonOpKey.GameList];
			UpdateRoomList(roomHashtable);
			break;
		default:
			break;
		}
	}
	
	public void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
	{
		// Every running job sees every response and filters by operation code itself, as the room
		// jobs do.
		using(IEnumerator<ZIPhotonJob> ie = GetRunningJobs().GetEnumerator())
		{
			while(ie.MoveNext())
			{
				ie.Current.OnPhotonOperationResponse(operationResponse);
			}
		}
		// Tick runs again after dispatch, so the disconnection check and the job containers run
		// once more within this callback.
		Tick();
	}
	
	#endregion
	
	#endregion
}
