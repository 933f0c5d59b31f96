// Stand-in for the Photon client (not Photon): the peer. There is no network: every peer of the
// process talks to the one in-process PhotonStandInServer. Whatever the server has for a peer waits
// in that peer's queue and reaches its listener only when the game calls Service().
using System.Collections.Generic;
using System.Diagnostics;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private readonly IPhotonPeerListener _listener;
        private Queue<object> _queue = new Queue<object>();   // StatusCode, OperationResponse or EventData
        private int _epoch;                                    // bumped by Disconnect: drops what was pending
        private PeerStateValue _state = PeerStateValue.Disconnected;
        private bool _encryption;
        private readonly Stopwatch _trafficWatch = Stopwatch.StartNew();

        // Server-side bookkeeping about this peer (kept here, guarded by PhotonStandInServer.Gate).
        internal string serverAddress;
        internal string userId;
        internal bool inLobby;
        internal List<string> listedRooms = new List<string>();
        internal PhotonStandInServer.Room room;
        internal int actorNr;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            _listener = listener;
        }

        public PeerStateValue PeerState { get { lock (PhotonStandInServer.Gate) return _state; } }
        public bool IsEncryptionAvailable { get { return _encryption; } }

        // Statistics and simulation knobs: read by the debug HUD, nothing is simulated.
        public NetworkSimulationSet NetworkSimulationSettings { get; } = new NetworkSimulationSet();
        public bool IsSimulationEnabled { get; set; }
        /// <summary>0 with no simulation; with it, the configured lags (there is no real wire).</summary>
        public int RoundTripTime
        {
            get { return IsSimulationEnabled ? NetworkSimulationSettings.OutgoingLag + NetworkSimulationSettings.IncomingLag : 0; }
        }
        public int RoundTripTimeVariance
        {
            get { return IsSimulationEnabled ? NetworkSimulationSettings.OutgoingJitter + NetworkSimulationSettings.IncomingJitter : 0; }
        }
        /// <summary>Nothing goes over a wire, so no bytes are counted.</summary>
        public long BytesIn { get { return 0; } }
        public long BytesOut { get { return 0; } }
        public bool TrafficStatsEnabled
        {
            get { return _trafficStatsEnabled; }
            set { if (value && !_trafficStatsEnabled) _trafficWatch.Restart(); _trafficStatsEnabled = value; }
        }
        private bool _trafficStatsEnabled;
        public long TrafficStatsElapsedMs { get { return _trafficStatsEnabled ? _trafficWatch.ElapsedMilliseconds : 0; } }
        public void TrafficStatsReset() { _trafficWatch.Restart(); }

        /// <summary>
        /// Starts connecting; StatusCode.Connect arrives on a later Service(). Any address is accepted:
        /// PhotonStandInServer.GameServerAddress makes this peer a game-server peer, anything else a
        /// master-server peer. False unless disconnected.
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            lock (PhotonStandInServer.Gate)
            {
                if (_state != PeerStateValue.Disconnected || serverAddress == null) return false;
                _state = PeerStateValue.Connecting;
                _encryption = false;
                PhotonStandInServer.OnConnect(this, serverAddress);
                _queue.Enqueue(StatusCode.Connect);
                return true;
            }
        }

        /// <summary>Leaves room and lobby at once; StatusCode.Disconnect arrives on a later Service().
        /// Whatever was still queued for this peer is dropped.</summary>
        public void Disconnect()
        {
            lock (PhotonStandInServer.Gate)
            {
                if (_state == PeerStateValue.Disconnected || _state == PeerStateValue.Disconnecting) return;
                PhotonStandInServer.OnDisconnect(this);
                _state = PeerStateValue.Disconnecting;
                _encryption = false;
                _epoch++;
                _queue.Clear();
                _queue.Enqueue(StatusCode.Disconnect);
            }
        }

        /// <summary>EncryptionEstablished arrives on a later Service(). False unless connected.</summary>
        public bool EstablishEncryption()
        {
            lock (PhotonStandInServer.Gate)
            {
                if (_state != PeerStateValue.Connected) return false;
                _queue.Enqueue(StatusCode.EncryptionEstablished);
                return true;
            }
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            return OpCustom(customOpCode, customOpParameters, sendReliable, 0, false);
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId)
        {
            return OpCustom(customOpCode, customOpParameters, sendReliable, channelId, false);
        }

        /// <summary>
        /// Hands the operation to the server at once (unreliable sends are delivered too); the answer
        /// and any events wait for Service(). False when not connected, or when encryption is asked
        /// for before it is established.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
        {
            lock (PhotonStandInServer.Gate)
            {
                if (_state != PeerStateValue.Connected) return false;
                if (encrypt && !_encryption) return false;
                var copy = (Dictionary<byte, object>)PhotonStandInServer.Copy(customOpParameters) ?? new Dictionary<byte, object>();
                PhotonStandInServer.Handle(this, customOpCode, copy);
                return true;
            }
        }

        /// <summary>
        /// Delivers to the listener what was queued before this call, in order. What the listener's
        /// reactions queue waits for the next Service(); a Disconnect during delivery drops the rest.
        /// </summary>
        public void Service()
        {
            Queue<object> batch;
            int epoch;
            lock (PhotonStandInServer.Gate)
            {
                if (_queue.Count == 0) return;
                batch = _queue;
                _queue = new Queue<object>();
                epoch = _epoch;
            }
            while (batch.Count > 0)
            {
                object item = batch.Dequeue();
                lock (PhotonStandInServer.Gate)
                {
                    if (_epoch != epoch) break;
                    if (item is StatusCode) ApplyStatus((StatusCode)item);
                }
                if (_listener == null) continue;
                if (item is StatusCode) _listener.OnStatusChanged((StatusCode)item);
                else if (item is OperationResponse) _listener.OnOperationResponse((OperationResponse)item);
                else if (item is EventData) _listener.OnEvent((EventData)item);
            }
        }

        private void ApplyStatus(StatusCode status)
        {
            switch (status)
            {
                case StatusCode.Connect: _state = PeerStateValue.Connected; break;
                case StatusCode.Disconnect: _state = PeerStateValue.Disconnected; break;
                case StatusCode.EncryptionEstablished: _encryption = true; break;
            }
        }

        internal void Enqueue(object item)
        {
            _queue.Enqueue(item);   // caller holds Gate
        }
    }
}
