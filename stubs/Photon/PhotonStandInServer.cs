// Stand-in for the Photon client (not Photon): a plain in-process game server shared by every
// PhotonPeer of the process. It knows the operations the game sends through OpCustom (codes below:
// Photon's documented operation/parameter/event codes, as they appear as literals in the game's
// ZPhoton* jobs) and answers through the peers' queues. A "master" peer gets lobby, room list,
// create/join reservations that answer with GameServerAddress; a peer connected to that address
// gets real rooms with actor numbers, join/leave events, properties and raised events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    public static class PhotonStandInServer
    {
        /// <summary>The address create/join on the master answers with (parameter 230).</summary>
        public const string GameServerAddress = "127.0.0.1:5056";

        public static class Op
        {
            public const byte Authenticate = 230, JoinLobby = 229, LeaveLobby = 228, CreateGame = 227,
                JoinGame = 226, JoinRandomGame = 225, FindFriends = 222,
                Leave = 254, RaiseEvent = 253, SetProperties = 252, GetProperties = 251;
        }

        public static class Param
        {
            public const byte RoomName = 255, ActorNr = 254, TargetActorNr = 253, ActorList = 252,
                Properties = 251, PropertyType = 251, Broadcast = 250, ActorProperties = 249,
                GameProperties = 248, Data = 245, Code = 244, AppId = 224, UserId = 225,
                AppVersion = 220, GameList = 222, Address = 230,
                FriendNames = 1, FriendsOnline = 1, FriendsRoom = 2;
        }

        /// <summary>Keys the server itself keeps in room properties and room-list entries.</summary>
        public static class RoomKey
        {
            public const byte MaxPlayers = 255, IsVisible = 254, IsOpen = 253, PlayerCount = 252, Removed = 251;
        }

        public static class Ev
        {
            public const byte Join = 255, Leave = 254, PropertiesChanged = 253, GameList = 230, GameListUpdate = 229;
        }

        public static class Err
        {
            public const short Ok = 0, OperationInvalid = -2, NotAllowedInCurrentState = -3,
                GameIdAlreadyExists = 32766, GameFull = 32765, GameClosed = 32764,
                NoRandomMatchFound = 32760, GameDoesNotExist = 32758;
        }

        internal static readonly object Gate = new object();
        private static readonly List<PhotonPeer> _peers = new List<PhotonPeer>();
        private static readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();
        private static readonly Dictionary<string, Hashtable> _reserved = new Dictionary<string, Hashtable>();

        /// <summary>One room on the game server.</summary>
        public class Room
        {
            public readonly string Name;
            public readonly Hashtable Properties = new Hashtable();
            public readonly SortedDictionary<int, PhotonPeer> Actors = new SortedDictionary<int, PhotonPeer>();
            public readonly Dictionary<int, Hashtable> ActorProperties = new Dictionary<int, Hashtable>();
            public int NextActorNr = 1;
            public byte MaxPlayers { get { object v = Properties[RoomKey.MaxPlayers]; return v == null ? (byte)0 : (byte)v; } }
            public bool IsOpen { get { object v = Properties[RoomKey.IsOpen]; return v == null || (bool)v; } }
            public bool IsVisible { get { object v = Properties[RoomKey.IsVisible]; return v == null || (bool)v; } }
            public bool IsFull { get { return MaxPlayers > 0 && Actors.Count >= MaxPlayers; } }
            public Room(string name) { Name = name; }

            /// <summary>Merges; a null value removes the key; max players is kept as a byte.</summary>
            public void SetProperties(Hashtable props)
            {
                if (props == null) return;
                foreach (DictionaryEntry e in props)
                {
                    if (e.Value == null) { Properties.Remove(e.Key); continue; }
                    bool isMax = e.Key is byte && (byte)e.Key == RoomKey.MaxPlayers;
                    Properties[e.Key] = isMax ? Convert.ToByte(e.Value) : Copy(e.Value);
                }
            }
        }

        /// <summary>Names of the rooms open now (for tests and hosts).</summary>
        public static string[] RoomNames { get { lock (Gate) return _rooms.Keys.ToArray(); } }

        /// <summary>Forgets every room, reservation and connection (tests).</summary>
        public static void Reset()
        {
            lock (Gate)
            {
                foreach (var p in _peers) { p.room = null; p.actorNr = 0; p.inLobby = false; }
                _peers.Clear();
                _rooms.Clear();
                _reserved.Clear();
            }
        }

        internal static void OnConnect(PhotonPeer p, string address)
        {
            p.serverAddress = address;
            p.inLobby = false;
            if (!_peers.Contains(p)) _peers.Add(p);
        }

        internal static void OnDisconnect(PhotonPeer p)
        {
            if (p.room != null) LeaveRoom(p);
            p.inLobby = false;
            p.serverAddress = null;
            _peers.Remove(p);
        }

        private static bool IsMaster(PhotonPeer p) { return p.serverAddress != GameServerAddress; }

        /// <summary>One operation from a peer (caller holds Gate; parameters are already a copy).</summary>
        internal static void Handle(PhotonPeer p, byte op, Dictionary<byte, object> prm)
        {
            switch (op)
            {
                case Op.Authenticate:
                    p.userId = Get(prm, Param.UserId) as string;
                    Respond(p, op, Err.Ok, null);
                    break;
                case Op.JoinLobby:
                    if (!IsMaster(p)) { Respond(p, op, Err.NotAllowedInCurrentState, null); break; }
                    p.inLobby = true;
                    Respond(p, op, Err.Ok, null);
                    Hashtable rooms = RoomList();
                    p.listedRooms = rooms.Keys.Cast<string>().ToList();
                    SendEvent(p, Ev.GameList, new Dictionary<byte, object> { { Param.GameList, rooms } });
                    break;
                case Op.LeaveLobby:
                    p.inLobby = false;
                    Respond(p, op, Err.Ok, null);
                    break;
                case Op.CreateGame: CreateGame(p, prm); break;
                case Op.JoinGame: JoinGame(p, prm); break;
                case Op.JoinRandomGame: JoinRandomGame(p, prm); break;
                case Op.Leave:
                    if (p.room == null) { Respond(p, op, Err.NotAllowedInCurrentState, null); break; }
                    LeaveRoom(p);
                    Respond(p, op, Err.Ok, null);
                    break;
                case Op.RaiseEvent: RaiseEvent(p, prm); break;
                case Op.SetProperties: SetProperties(p, prm); break;
                case Op.GetProperties: GetProperties(p, prm); break;
                case Op.FindFriends: FindFriends(p, prm); break;
                default: Respond(p, op, Err.OperationInvalid, null); break;
            }
        }

        private static void CreateGame(PhotonPeer p, Dictionary<byte, object> prm)
        {
            string name = Get(prm, Param.RoomName) as string;
            if (string.IsNullOrEmpty(name)) name = Guid.NewGuid().ToString("N");
            if (_rooms.ContainsKey(name)) { Respond(p, Op.CreateGame, Err.GameIdAlreadyExists, null); return; }
            var props = Get(prm, Param.GameProperties) as Hashtable;
            if (IsMaster(p))
            {
                // The master only reserves the name (with its properties) and sends the client on.
                _reserved[name] = (Hashtable)Copy(props) ?? new Hashtable();
                Respond(p, Op.CreateGame, Err.Ok, new Dictionary<byte, object> { { Param.Address, GameServerAddress }, { Param.RoomName, name } });
                return;
            }
            if (p.room != null) { Respond(p, Op.CreateGame, Err.NotAllowedInCurrentState, null); return; }
            var room = new Room(name);
            Hashtable reserved;
            if (_reserved.TryGetValue(name, out reserved)) { room.SetProperties(reserved); _reserved.Remove(name); }
            room.SetProperties(props);
            _rooms[name] = room;
            Enter(p, room, Get(prm, Param.ActorProperties) as Hashtable, Op.CreateGame);
        }

        private static void JoinGame(PhotonPeer p, Dictionary<byte, object> prm)
        {
            string name = Get(prm, Param.RoomName) as string;
            Room room;
            if (name == null || !_rooms.TryGetValue(name, out room)) { Respond(p, Op.JoinGame, Err.GameDoesNotExist, null); return; }
            if (!room.IsOpen) { Respond(p, Op.JoinGame, Err.GameClosed, null); return; }
            if (room.IsFull) { Respond(p, Op.JoinGame, Err.GameFull, null); return; }
            if (IsMaster(p))
            {
                Respond(p, Op.JoinGame, Err.Ok, new Dictionary<byte, object> { { Param.Address, GameServerAddress }, { Param.RoomName, name } });
                return;
            }
            if (p.room != null) { Respond(p, Op.JoinGame, Err.NotAllowedInCurrentState, null); return; }
            Enter(p, room, Get(prm, Param.ActorProperties) as Hashtable, Op.JoinGame);
        }

        /// <summary>Master only: an open, visible, not full room whose properties include 248's.</summary>
        private static void JoinRandomGame(PhotonPeer p, Dictionary<byte, object> prm)
        {
            var expected = Get(prm, Param.GameProperties) as Hashtable;
            var room = _rooms.Values.FirstOrDefault(r => r.IsOpen && r.IsVisible && !r.IsFull
                && (expected == null || expected.Cast<DictionaryEntry>().All(e => Equals(r.Properties[e.Key], e.Value))));
            if (room == null || !IsMaster(p)) { Respond(p, Op.JoinRandomGame, room == null ? Err.NoRandomMatchFound : Err.NotAllowedInCurrentState, null); return; }
            Respond(p, Op.JoinRandomGame, Err.Ok, new Dictionary<byte, object> { { Param.Address, GameServerAddress }, { Param.RoomName, room.Name } });
        }

        /// <summary>Gives the peer the next actor number; answers it, then sends Join to everyone in the room.</summary>
        private static void Enter(PhotonPeer p, Room room, Hashtable actorProps, byte op)
        {
            int nr = room.NextActorNr++;
            room.Actors[nr] = p;
            room.ActorProperties[nr] = (Hashtable)Copy(actorProps) ?? new Hashtable();
            p.room = room;
            p.actorNr = nr;
            p.inLobby = false;
            Respond(p, op, Err.Ok, new Dictionary<byte, object> {
                { Param.ActorNr, nr }, { Param.GameProperties, room.Properties }, { Param.ActorProperties, ActorTable(room, null, null) } });
            int[] actors = room.Actors.Keys.ToArray();
            foreach (var other in room.Actors.Values)
                SendEvent(other, Ev.Join, new Dictionary<byte, object> {
                    { Param.ActorNr, nr }, { Param.ActorList, actors }, { Param.ActorProperties, room.ActorProperties[nr] } });
            NotifyLobby();
        }

        /// <summary>Takes the peer out of its room; the others get Leave; an empty room is removed.</summary>
        private static void LeaveRoom(PhotonPeer p)
        {
            Room room = p.room;
            int nr = p.actorNr;
            room.Actors.Remove(nr);
            room.ActorProperties.Remove(nr);
            p.room = null;
            p.actorNr = 0;
            if (room.Actors.Count == 0) _rooms.Remove(room.Name);
            int[] actors = room.Actors.Keys.ToArray();
            foreach (var other in room.Actors.Values)
                SendEvent(other, Ev.Leave, new Dictionary<byte, object> { { Param.ActorNr, nr }, { Param.ActorList, actors } });
            NotifyLobby();
        }

        /// <summary>To the actors listed in 252 (the sender too if listed), else to all the others.
        /// The event carries 245 (data) and 254 (sender). No answer on success, as the game expects.</summary>
        private static void RaiseEvent(PhotonPeer p, Dictionary<byte, object> prm)
        {
            if (p.room == null || !prm.ContainsKey(Param.Code)) { Respond(p, Op.RaiseEvent, Err.NotAllowedInCurrentState, null); return; }
            byte code = Convert.ToByte(prm[Param.Code]);
            var targets = Get(prm, Param.ActorList) as IEnumerable;
            IEnumerable<PhotonPeer> to = targets == null
                ? p.room.Actors.Where(a => a.Key != p.actorNr).Select(a => a.Value).ToList()
                : targets.Cast<object>().Select(Convert.ToInt32).Distinct()
                    .Where(n => p.room.Actors.ContainsKey(n)).Select(n => p.room.Actors[n]).ToList();
            foreach (var other in to)
                SendEvent(other, code, new Dictionary<byte, object> { { Param.Data, Get(prm, Param.Data) }, { Param.ActorNr, p.actorNr } });
        }

        /// <summary>251 = properties; with 254 they are that actor's, else the room's. 250 = true
        /// also sends PropertiesChanged (251, 253 = target actor or 0, 254 = sender) to the others.</summary>
        private static void SetProperties(PhotonPeer p, Dictionary<byte, object> prm)
        {
            var props = Get(prm, Param.Properties) as Hashtable;
            Room room = p.room;
            if (room == null || props == null) { Respond(p, Op.SetProperties, Err.NotAllowedInCurrentState, null); return; }
            int target = prm.ContainsKey(Param.ActorNr) ? Convert.ToInt32(prm[Param.ActorNr]) : 0;
            if (target != 0)
            {
                Hashtable actorProps;
                if (!room.ActorProperties.TryGetValue(target, out actorProps)) { Respond(p, Op.SetProperties, Err.OperationInvalid, null); return; }
                foreach (DictionaryEntry e in props)
                    if (e.Value == null) actorProps.Remove(e.Key); else actorProps[e.Key] = Copy(e.Value);
            }
            else room.SetProperties(props);
            Respond(p, Op.SetProperties, Err.Ok, null);
            if (Get(prm, Param.Broadcast) is bool && (bool)prm[Param.Broadcast])
                foreach (var a in room.Actors.Where(a => a.Key != p.actorNr))
                    SendEvent(a.Value, Ev.PropertiesChanged, new Dictionary<byte, object> {
                        { Param.Properties, props }, { Param.TargetActorNr, target }, { Param.ActorNr, p.actorNr } });
            if (target == 0) NotifyLobby();
        }

        /// <summary>251 = type (1 room, 2 actors, 3 both); room keys in 248, actor keys in 249, actors in 252.
        /// Answers 248 = room properties, 249 = actor nr -> properties.</summary>
        private static void GetProperties(PhotonPeer p, Dictionary<byte, object> prm)
        {
            Room room = p.room;
            if (room == null) { Respond(p, Op.GetProperties, Err.NotAllowedInCurrentState, null); return; }
            int type = prm.ContainsKey(Param.PropertyType) ? Convert.ToInt32(prm[Param.PropertyType]) : 3;
            var answer = new Dictionary<byte, object>();
            if ((type & 1) != 0) answer[Param.GameProperties] = Filter(room.Properties, Get(prm, Param.GameProperties) as IEnumerable);
            if ((type & 2) != 0) answer[Param.ActorProperties] = ActorTable(room, Get(prm, Param.ActorList) as IEnumerable, Get(prm, Param.ActorProperties) as IEnumerable);
            Respond(p, Op.GetProperties, Err.Ok, answer);
        }

        /// <summary>1 = user ids (as sent in Authenticate 225). Answers 1 = bool[] online, 2 = string[] room ("" if none).</summary>
        private static void FindFriends(PhotonPeer p, Dictionary<byte, object> prm)
        {
            var names = Get(prm, Param.FriendNames) as string[];
            if (names == null) { Respond(p, Op.FindFriends, Err.OperationInvalid, null); return; }
            var online = new bool[names.Length];
            var rooms = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                var friend = _peers.FirstOrDefault(f => f.userId != null && f.userId == names[i]);
                online[i] = friend != null;
                rooms[i] = friend != null && friend.room != null ? friend.room.Name : "";
            }
            Respond(p, Op.FindFriends, Err.Ok, new Dictionary<byte, object> { { Param.FriendsOnline, online }, { Param.FriendsRoom, rooms } });
        }

        /// <summary>Room name -> (custom properties + 255 max players as byte, 252 player count as
        /// byte, 253 open, 254 visible) for every visible room. All custom properties are listed.</summary>
        private static Hashtable RoomList()
        {
            var list = new Hashtable();
            foreach (var r in _rooms.Values.Where(r => r.IsVisible && r.Actors.Count > 0))
            {
                var entry = (Hashtable)Copy(r.Properties);
                entry[RoomKey.PlayerCount] = (byte)r.Actors.Count;
                entry[RoomKey.IsOpen] = r.IsOpen;
                entry[RoomKey.IsVisible] = r.IsVisible;
                list[r.Name] = entry;
            }
            return list;
        }

        /// <summary>The whole list again (event 229) to every peer in the lobby; a room listed to
        /// the peer before and gone now comes as an entry holding only 251 (removed) = true.</summary>
        private static void NotifyLobby()
        {
            foreach (var p in _peers.Where(x => x.inLobby))
            {
                Hashtable list = RoomList();
                List<string> gone = p.listedRooms.Where(name => !list.ContainsKey(name)).ToList();
                p.listedRooms = list.Keys.Cast<string>().ToList();
                foreach (string name in gone)
                    list[name] = new Hashtable { { RoomKey.Removed, true } };
                SendEvent(p, Ev.GameListUpdate, new Dictionary<byte, object> { { Param.GameList, list } });
            }
        }

        private static Hashtable ActorTable(Room room, IEnumerable actorNrs, IEnumerable keys)
        {
            var table = new Hashtable();
            IEnumerable<int> nrs = actorNrs == null ? room.Actors.Keys : actorNrs.Cast<object>().Select(Convert.ToInt32);
            foreach (int nr in nrs)
                if (room.ActorProperties.ContainsKey(nr)) table[nr] = Filter(room.ActorProperties[nr], keys);
            return table;
        }

        private static Hashtable Filter(Hashtable props, IEnumerable keys)
        {
            if (keys == null) return (Hashtable)Copy(props);
            var result = new Hashtable();
            foreach (object k in keys) if (props.ContainsKey(k)) result[k] = Copy(props[k]);
            return result;
        }

        private static object Get(Dictionary<byte, object> prm, byte key)
        {
            object v;
            return prm != null && prm.TryGetValue(key, out v) ? v : null;
        }

        private static void Respond(PhotonPeer p, byte op, short rc, Dictionary<byte, object> prm)
        {
            p.Enqueue(new OperationResponse {
                OperationCode = op, ReturnCode = rc, DebugMessage = rc == 0 ? null : "stand-in server: " + rc,
                Parameters = (Dictionary<byte, object>)Copy(prm) ?? new Dictionary<byte, object>() });
        }

        /// <summary>Each receiver gets its own copy, as over a wire.</summary>
        private static void SendEvent(PhotonPeer p, byte code, Dictionary<byte, object> prm)
        {
            p.Enqueue(new EventData { Code = code, Parameters = (Dictionary<byte, object>)Copy(prm) });
        }

        /// <summary>Deep copy of what a Photon payload holds: Hashtables, byte-keyed dictionaries,
        /// arrays; other values (strings, numbers, bools) are kept.</summary>
        internal static object Copy(object v)
        {
            var h = v as Hashtable;
            if (h != null)
            {
                var c = new Hashtable();
                foreach (DictionaryEntry e in h) c[e.Key] = Copy(e.Value);
                return c;
            }
            var d = v as Dictionary<byte, object>;
            if (d != null) return d.ToDictionary(e => e.Key, e => Copy(e.Value));
            var a = v as Array;
            if (a != null)
            {
                var c = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType && a.Rank == 1)
                    for (int i = 0; i < c.Length; i++) c.SetValue(Copy(c.GetValue(i)), i);
                return c;
            }
            return v;
        }
    }
}
