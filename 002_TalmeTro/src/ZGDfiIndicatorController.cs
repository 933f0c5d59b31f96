/*
 * Keeps one dashboard object per connected player, keyed by slot index and parented to this
 * object. Start publishes the instance as sharedInstance, builds dashboards for players already
 * connected, then follows connect and disconnect events from the dispatcher. Other code looks
 * dashboards up by slot through GetDashboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JalriNor.Skeleton;
using JalriNor.UnityAux;

class ZGDfiIndicatorController : MonoBehaviour
{
    public static ZGDfiIndicatorController sharedInstance = null;

    public GameObject prefabActorDashboard;
    public Vector3    dashbordOffset = Vector3.zero;

    /// <summary>
    /// Maps slot index to dashboard, with one entry for each connected player added here.
    /// </summary>
    IDictionary<int, ZGDfiActorDashbord> _dashboards = new Dictionary<int, ZGDfiActorDashbord>();

	// Use this for initialization
	void Start ()
	{
	    sharedInstance = this;

	    ZGDfiGpModuleFfa moduleFfa = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleFfa>();

	    // Player dashboards.
	    foreach (ZGDfiPlayer player in moduleFfa.players.Values) {
	        if (player.isConnected) {
		       AddDashboard(player);
	        }
	    }

	    ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPlayerConnect    += this.OnPlayerConnect;
	    ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPlayerDisconnect += this.OnPlayerDisconnect;
	}

    void OnDestroy()
    {
      if (ZScriptSingleton<ZGDfiEventDispatcher>.hasInstance) {
          ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPlayerConnect    -= this.OnPlayerConnect;
	      ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPlayerDisconnect -= this.OnPlayerDisconnect;
      }
    }

    public ZGDfiActorDashbord GetDashboard(int slotIndex)
    {
        // The indexer throws KeyNotFoundException if no dashboard exists for the slot.
        ZGDfiActorDashbord dashboard = _dashboards[slotIndex];
        return dashboard;
    }


    // Handing players.

    void AddDashboard(ZGDfiPlayer player)
    {
        GameObject       goDashboard = Instantiate(prefabActorDashboard) as GameObject;
	    ZGDfiActorDashbord dashboard   = goDashboard.GetComponent<ZGDfiActorDashbord>();
	    dashboard.player              = player;
	    // Dictionary.Add throws if the slot already has a dashboard, for example on a second
	    // connect for the same slot without a disconnect in between.
	    _dashboards.Add(player.slotIndex, dashboard);

	    goDashboard.transform.parent = transform;
	    goDashboard.transform.LocalReset();
	}

    /// <summary>
    /// The indexer throws KeyNotFoundException if the player's slot has no dashboard entry.
    /// </summary>
    void RemoveDashboard(ZGDfiPlayer player)
    {
        // NOTE: On application quit the Destroy() function can potentially be called twice in a frame.
        if (_dashboards[player.slotIndex] != null && _dashboards[player.slotIndex].gameObject != null) {
            Destroy(_dashboards[player.slotIndex].gameObject);
        }
	    // The entry is removed even when its object was already destroyed, so a later connect in
	    // this slot can Add again.
	    _dashboards.Remove(player.slotIndex);
	}


    // PlayerIo event handlers.

    void OnPlayerConnect(ZGDfiPlayer player)
    {
        AddDashboard(player);
    }

    void OnPlayerDisconnect(ZGDfiPlayer player)
    {
        RemoveDashboard(player);
    }
}
