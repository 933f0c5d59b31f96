/*
 * Owns the Photon client peer for the app: it builds the peer from the stored server region, pumps
 * it every frame, and passes each Photon callback first to the scheduled jobs, then through Tick,
 * then to outside listeners. Tick advances the rival job queue and the parallel job set. It also
 * moves the tracked connection state to Disconnected when the peer has dropped and nobody holds
 * the state lock. Room list events maintain a name-keyed table of known rooms and a list copy of
 * it, which listeners and GetFreeRoomName read. Reconfiguring the server replaces the peer and the
 * statistics object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Photon;

using Hashtable = System.Collections.Hashtable;

public class JalriNorPhotonManager : ZScriptGlob<JalriNorPhotonManager>, IPhotonPeerListener
{
    private PhotonPeer _photonPeer;
    private ZPhotonConfig _photonConfig;
    private ZPhotonState _photonState;
    private object _photonStateOwner;
    private ZPhotonStatistics _photonStatistics;

    private ZJobContainerFamilyQueue<ZIPhotonJobFamilyRival> _jobsRival = new ZJobContainerFamilyQueue<ZIPhotonJobFamilyRival>();
    private ZJobContainerSet<ZIPhotonJobParallel> _jobsParallel = new ZJobContainerSet<ZIPhotonJobParallel>();
    private ZLocker _photonStateLocker = new ZLockerTrigger();
    private List<ZPhotonRoomInfo> _roomList = new List<ZPhotonRoomInfo>();
    private Dictionary<string, ZPhotonRoomInfo> _roomTable = new Dictionary<string, ZPhotonRoomInfo>();

    public event Action<EventData> eventReceiveEvent;
    public event Action eventConnectionLost;
    public event Action<StatusCode> eventStatusChange;
    public event Action<IEnumerable<ZPhotonRoomInfo>> eventRoomListUpdate;

    /// <summary>
    /// Tick runs before Service, so jobs act on the state left by earlier callbacks before Service
    /// dispatches new ones to this listener.
    /// </summary>
    private void Update()
    {
        Tick();
        _photonPeer.Service();
        _photonStatistics.Update(ZTime.realDt);
    }

    /// <summary>
    /// Uses the last server region stored in the app variables, so a region chosen through
    /// ServerResetup is reused on the next load.
    /// </summary>
    protected override void DoPostLoad()
    {
        ZPhotonServerRegion serverRegion = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer;
        string masterServer = ZPhotoneServerRegionAux.ToUrl(serverRegion);
        string appId = TalmeTro.ZConst.photonAppId;
        string appVersion = TalmeTro.ZConst.photonAppVersion;

        _photonConfig = new ZPhotonConfig(masterServer, appId, appVersion, null);
        OnConfigUpdate();
    }

    public PhotonPeer photonPeer
    {
        get { return _photonPeer; }
    }

    public ZPhotonConfig photonConfig
    {
        get { return _photonConfig; }
    }

    public ZPhotonState photonState
    {
        get { return _photonState; }
    }

    public bool isPhotonStateLocked
    {
        get { return _photonStateLocker.isLocked; }
    }

    public ZPhotonStatistics photonStatistics
    {
        get { return _photonStatistics; }
    }

    public object photonStateOwner
    {
        get { return _photonStateOwner; }
    }

    /// <summary>
    /// Persists the region and rewrites only the master server address in the existing config, then
    /// builds a new peer and a new statistics object through OnConfigUpdate.
    /// </summary>
    public void ServerResetup(ZPhotonServerRegion serverRegion)
    {
        ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer = serverRegion;

        _photonConfig.masterServer = ZPhotoneServerRegionAux.ToUrl(serverRegion);
        OnConfigUpdate();
    }

    public void ScheduleParallelJob(ZIPhotonJobParallel job)
    {
        _jobsParallel.Add(job);
    }

    public void ScheduleRivalJob(ZIPhotonJobFamilyRival job, Action funcExecute)
    {
        _jobsRival.Add(job, funcExecute);
    }

    /// <summary>
    /// The owner is only recorded for photonStateOwner; the locker itself is locked with null.
    /// </summary>
    public void LockPhotonState(object owner)
    {
        _photonStateLocker.Lock(null);
        _photonStateOwner = owner;
    }

    public void UnlockPhotonState(object owner)
    {
        _photonStateLocker.Unlock(null);
        _photonStateOwner = null;
    }

    /// <summary>
    /// Writes the state directly; Tick brackets its own call with LockPhotonState and
    /// UnlockPhotonState.
    /// </summary>
    public void ChangePhotonState(ZPhotonState newState, object owner)
    {
        _photonState = newState;
    }

    public List<ZPhotonRoomInfo> roomList
    {
        get { return _roomList; }
    }

    private void Tick()
    {
        if (!isPhotonStateLocked)
        {
            // True when the state is not Disconnected yet, despite the name; only then does it fall
            // back to Disconnected once the peer drops.
            var isUnknown = _photonState != ZPhotonState.Disconnected;
            var isDisconnectedPhoton = _photonPeer.PeerState == PeerStateValue.Disconnected;
            if (isUnknown && isDisconnectedPhoton)
            {
                // The lock brackets the change, so isPhotonStateLocked is true and
                // photonStateOwner is this manager while the change happens.
                LockPhotonState(this);
                ChangePhotonState(ZPhotonState.Disconnected, this);
                UnlockPhotonState(this);
            }
        }

        // Rival jobs tick before parallel jobs on every call.
        _jobsRival.TickContainer();
        _jobsParallel.TickContainer();
    }

    private void UpdateRoomList(Hashtable roomHashtable)
    {
        // Received entries are merged into the known rooms; entries flagged as removed drop out.
        foreach (DictionaryEntry it in roomHashtable)
        {
            var roomName = (string)it.Key;
            var roomValue = (Hashtable)it.Value;

            // IsRemoved is read with a false default, so entries without the flag count as added
            // or updated. Example: a table holding {A, B} plus an update that flags B as removed
            // and adds C leaves {A, C}.
            if (ZPhotonUtility.TryGetDataField(roomValue, ZPhotonRoomKey.IsRemoved, false))
            {
                _roomTable.Remove(roomName);
                continue;
            }

            var roomInfo = new ZPhotonRoomInfo(roomName, roomValue);
            _roomTable[roomName] = roomInfo;
        }

        // The same list instance is rebuilt in place and handed to listeners, so a listener that
        // keeps it sees later updates.
        _roomList.Clear();
        _roomList.AddRange(_roomTable.Values);

        if (eventRoomListUpdate != null)
        {
            eventRoomListUpdate(_roomList);
        }
    }

    /// <summary>
    /// A fresh UDP peer, with this manager as its listener, replaces any earlier one, and
    /// statistics restart from a new object.
    /// </summary>
    private void OnConfigUpdate()
    {
        _photonPeer = new PhotonPeer(this, ConnectionProtocol.Udp);
        _photonStatistics = new ZPhotonStatistics();
    }

    public void DebugReturn(DebugLevel level, string message)
    {
    }

    /// <summary>
    /// Jobs get the event before Tick and before outside listeners, and the room table is updated
    /// only after the listeners have run.
    /// </summary>
    public void OnEvent(EventData eventData)
    {
        foreach (var it in GetRunningJobs())
        {
            it.OnPhotonEvent(eventData);
        }

        Tick();

        if (eventReceiveEvent != null)
        {
            eventReceiveEvent(eventData);
        }

        switch (eventData.Code)
        {
            case ZPhotonEventCode.RoomListUpdate:
            case ZPhotonEventCode.RoomList:
                // Both event codes carry the room table under the GameList key, keyed by room name.
                var rooms = (Hashtable)eventData.Parameters[ZPhotonOpKey.GameList];
                // A full RoomList replaces the table, while RoomListUpdate only merges into it.
                if (eventData.Code == ZPhotonEventCode.RoomList)
                {
                    _roomTable.Clear();
                }
                UpdateRoomList(rooms);
                break;
        }
    }

    /// <summary>
    /// Responses reach the jobs only; no outside event is raised for them.
    /// </summary>
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        foreach (var it in GetRunningJobs())
        {
            it.OnPhotonOperationResponse(operationResponse);
        }

        Tick();
    }

    /// <summary>
    /// Jobs see the status before the tick and before outside listeners, as with events. Disconnect
    /// follows every drop, deliberate or not, and counts as the connection lost.
    /// </summary>
    public void OnStatusChanged(StatusCode statusCode)
    {
        foreach (var it in GetRunningJobs())
        {
            it.OnPhotonStatusChanged(statusCode);
        }

        Tick();

        if (eventStatusChange != null)
        {
            eventStatusChange(statusCode);
        }

        if (statusCode == StatusCode.Disconnect && eventConnectionLost != null)
        {
            eventConnectionLost();
        }
    }

    /// <summary>
    /// Yields lazily from the live containers, rival jobs first, then parallel ones.
    /// </summary>
    IEnumerable<ZIPhotonJob> GetRunningJobs()
    {
        foreach (var it in _jobsRival)
        {
            yield return it;
        }

        foreach (var it in _jobsParallel)
        {
            yield return it;
        }
    }
}
