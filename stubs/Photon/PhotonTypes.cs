// Stand-in for the Photon client (not Photon): the plain types the game reads - status and state
// values, the listener interface, and the event / operation-response holders.
// Written from the callers; numeric values of StatusCode are Photon's documented public values.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }

    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

    public enum PeerStateValue : byte
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 3,
        Disconnecting = 4,
    }

    /// <summary>Status changes reported through IPhotonPeerListener.OnStatusChanged.</summary>
    public enum StatusCode
    {
        SecurityExceptionOnConnect = 1022,
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        SendError = 1030,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041,
        DisconnectByServerUserLimit = 1042,
        DisconnectByServerLogic = 1043,
        EncryptionEstablished = 1048,
        EncryptionFailedToEstablish = 1049,
    }

    /// <summary>
    /// Receives everything the peer has for the game. Calls come only from inside
    /// PhotonPeer.Service(), on the thread that calls it.
    /// </summary>
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    /// <summary>An event from the server: its code and its parameter table.</summary>
    public class EventData
    {
        public byte Code { get; set; }
        public Dictionary<byte, object> Parameters { get; set; } = new Dictionary<byte, object>();

        public override string ToString() { return "Event " + Code + " (" + (Parameters == null ? 0 : Parameters.Count) + " params)"; }
    }

    /// <summary>The server's answer to one OpCustom: op code, return code (0 = ok) and parameters.</summary>
    public class OperationResponse
    {
        public byte OperationCode { get; set; }
        public short ReturnCode { get; set; }
        public string DebugMessage { get; set; }
        public Dictionary<byte, object> Parameters { get; set; } = new Dictionary<byte, object>();

        public override string ToString() { return "Response " + OperationCode + " rc=" + ReturnCode; }
    }

    /// <summary>Lag / jitter / loss knobs. Held only: the stand-in has no wire to slow down.</summary>
    public class NetworkSimulationSet
    {
        public int OutgoingLag { get; set; }
        public int OutgoingJitter { get; set; }
        public int OutgoingLossPercentage { get; set; }
        public int IncomingLag { get; set; }
        public int IncomingJitter { get; set; }
        public int IncomingLossPercentage { get; set; }
    }
}
