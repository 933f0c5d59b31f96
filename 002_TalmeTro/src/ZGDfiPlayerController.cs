/*
 * Places a view for each connected player at a fixed HUD position chosen by slot index, and marks
 * the local player's view. Start publishes sharedInstance, adds views for players already
 * connected, then follows connect and disconnect events from the dispatcher. Views start hidden
 * when shouldShowViewOnAdd is false, and SetViewVisible toggles a view by slot.
 */
using UnityEngine;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.UnityAux;

class ZGDfiPlayerController : MonoBehaviour
{
    public static ZGDfiPlayerController sharedInstance = null;

    public ZGDfiPlayerView     prefabPlayerView;
    public bool                shouldShowViewOnAdd = true;

    ZGDfiGpModuleFfa           _moduleFfa;
    /// <summary>
    /// Maps slot index to view. Disconnect destroys the view's object but leaves the entry in
    /// place.
    /// </summary>
    Dictionary<int, ZGDfiPlayerView> _dictPlayerViews = new Dictionary<int, ZGDfiPlayerView>();

    /// <summary>
    /// Positions for slots 0 to 3, ordered left to right along y = -40. A slot outside 0 to 3
    /// throws IndexOutOfRangeException in PositionForSlotIndex.
    /// </summary>
    static Vector2[] _viewPositions =
    {
        new Vector2(-380.0f, -40.0f),
        new Vector2(-160.0f, -40.0f),
        new Vector2( 160.0f, -40.0f),
        new Vector2( 380.0f, -40.0f),
    };

	// Use this for initialization
	void Start ()
	{
        sharedInstance = this;

        _moduleFfa = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleFfa>();

	    foreach (ZGDfiPlayer player in _moduleFfa.players.Values) {
	        if (player.isConnected) {
		       bool isLocalPlayer = (player == _moduleFfa.localPlayer);
	           PlayerViewAdd(player, isLocalPlayer);
	        }
	    }

	    // Event handlers.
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

    public void SetViewVisible(int playerSlotIndex, bool isVisible)
    {
        // The indexer throws KeyNotFoundException for a slot that never had a view.
        ZGDfiPlayerView view = _dictPlayerViews[playerSlotIndex];
        view.gameObject.SetActiveRecursively(isVisible);
    }

    // Player views.

    void PlayerViewAdd(ZGDfiPlayer player, bool isLocalPlayer)
    {
        ZGDfiPlayerView view = Instantiate(prefabPlayerView) as ZGDfiPlayerView;
        view.SetupWithPlayer(player, isLocalPlayer);
	    // Uses indexer assignment rather than Add, so a reconnect in the same slot overwrites the
	    // stored view instead of throwing.
	    _dictPlayerViews[player.slotIndex] = view;

	    view.transform.parent = transform;
	    view.transform.LocalReset();

        // Placement depends only on the slot; for example, slot 2 sits at (160, -40).
        view.transform.localPosition = PositionForSlotIndex(player.slotIndex);

        // The view is hidden after setup, so its icons are already set when it is shown later.
        if (!shouldShowViewOnAdd) {
            view.gameObject.SetActiveRecursively(false);
        }
	}
    void PlayerViewRemove(ZGDfiPlayer player)
    {
        Destroy(_dictPlayerViews[player.slotIndex].gameObject);
	}


    // Event handlers.
    void OnPlayerConnect(ZGDfiPlayer player)
    {
        bool isLocalPlayer = (player == _moduleFfa.localPlayer);
        PlayerViewAdd(player, isLocalPlayer);
    }
    void OnPlayerDisconnect(ZGDfiPlayer player)
    {
        PlayerViewRemove(player);
    }

    Vector2 PositionForSlotIndex(int slotIndex)
    {
        Vector2 position = _viewPositions[slotIndex];
	    return position;
	}
}
