using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The match's players keyed by slot index, and which of the slots are played on this device. A
/// disconnected player stays in players (the results still list it) with isConnected false.
/// </summary>
internal class ZGDfiGpModuleStaff : ZGDfiGpModule {

	private IDictionary<int, ZGDfiPlayer> _players = new Dictionary<int, ZGDfiPlayer>();
	private IList<int> _localSlotIndexes = new List<int>();

	public IDictionary<int, ZGDfiPlayer> players {
		get { return _players; }
	}

	/// <summary>
	/// Setting it tells the HUD through eventLocalPlayersChanged.
	/// </summary>
	public IList<int> localSlotIndexes {
		get { return _localSlotIndexes; }
		set {
			_localSlotIndexes = value;
			ZGDfiEventDispatcher.sharedInstance.eventLocalPlayersChanged();
		}
	}

	/// <summary>
	/// In the order of localSlotIndexes; slots with no player are skipped.
	/// </summary>
	public IEnumerable<ZGDfiPlayer> localPlayers {
		get {
			return from slotIndex in _localSlotIndexes
			       where _players.ContainsKey(slotIndex)
			       select _players[slotIndex];
		}
	}

	public void ConnectPlayer(ZGDfiPlayer player) {
		_players[player.slotIndex] = player;
		player.isConnected = true;
		ZGDfiEventDispatcher.sharedInstance.eventPlayerConnect(player);
	}

	public void DisconnectPlayer(ZGDfiPlayer player) {
		player.isConnected = false;
		ZGDfiEventDispatcher.sharedInstance.eventPlayerDisconnect(player);
	}

	public ZGDfiPlayer GetPlayer(int slotIndex) {
		return _players[slotIndex];
	}

	public ZGDfiPlayer TryGetPlayer(int slotIndex) {
		ZGDfiPlayer player;
		_players.TryGetValue(slotIndex, out player);
		return player;
	}

	public ZGDfiPlayer TryGetPlayer(ZGDfiActor actor) {
		return _players.Values.FirstOrDefault(x => x.actor == actor);
	}

	public bool GetIsPlayerLocal(ZGDfiPlayer player) {
		return _localSlotIndexes.Contains(player.slotIndex);
	}
}
