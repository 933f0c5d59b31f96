/*
 * HUD view of one player: its icon, a marker shown only for the local player, and a frag counter.
 * It subscribes to the player's parameter changes in SetupWithPlayer and to local-player changes
 * in Start. OnDestroy removes both handlers.
 */
using UnityEngine;

using JalriNor.Skeleton;

class ZGDfiPlayerView : MonoBehaviour
{
    public UISprite     iconPlayer;
    public UISprite     iconLocal;
    public ZGDfiLabel fragsLabel;

    ZGDfiPlayer _player;

	// Use this for initialization
	void Start ()
	{
	    ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventLocalPlayerChanged += this.OnLocalPlayerChanged;
	}
    void OnDestroy()
    {
      if (ZScriptSingleton<ZGDfiEventDispatcher>.hasInstance) {
          ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventLocalPlayerChanged   -= this.OnLocalPlayerChanged;
      }
      if (_player != null) {
          _player.eventParamChange -= this.OnPlayerParamChange;
      }
      _player = null;
    }

	public void SetupWithPlayer(ZGDfiPlayer player, bool isLocalPlayer)
	{
	    // Detaches from any previous player, so a reused view is not driven by two players at
	    // once.
	    if (_player != null) {
	        _player.eventParamChange -= this.OnPlayerParamChange;
	    }
	    _player = player;
	    // The player keeps a reference to this view's handler until the view is set up again
	    // or destroyed.
	    _player.eventParamChange += this.OnPlayerParamChange;

	    iconPlayer.spriteName = ZGDfiHudUtility.GetIconNameForPlayer(_player);

	    iconLocal.gameObject.SetActiveRecursively(isLocalPlayer);
	}

	void OnLocalPlayerChanged(ZGDfiPlayer player)
	{
	    // The marker is shown only on the view whose player matches the new local player.
	    bool isLocalPlayer = (_player == player);
	    iconLocal.gameObject.SetActiveRecursively(isLocalPlayer);
	}

	void OnPlayerParamChange(ZGDfiPlayer.Param paramType, int paramValue, int paramDelta)
	{
        // Only frag changes update the label, and it shows the new total rather than the delta.
        if (paramType == ZGDfiPlayer.Param.Frags) {
            fragsLabel.text = paramValue.ToString();
		}
	}
}
