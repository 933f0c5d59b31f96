/*
 * Shows one player's HUD entry. SetupWithPlayer binds the player, sets the portrait sprite from
 * ZGDfiHudUtility and subscribes to the player's parameter changes. A global dispatcher event
 * re-checks whether that player is local.
 */
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiHudPlayerView : MonoBehaviour {
    public  UISprite        iconPlayer;
    public	UISprite		iconIsLocal;
    public  ZGDfiLabel	    fragsLabel;
    private ZGDfiPlayer		_player;

    private void Start() {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLocalPlayersChanged += OnLocalPlayersChanged;
    }

    private void OnDestroy() {
        // The dispatcher may already be gone during teardown, so removal is skipped rather than
        // touching a missing instance.
        if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLocalPlayersChanged -= OnLocalPlayersChanged;
        }
        _player = null;
    }

    public void SetupWithPlayer(ZGDfiPlayer player, bool isLocalPlayer) {
        _player = player;
        _player.eventParamChange += OnPlayerParamChange;

        iconPlayer.spriteName = ZGDfiHudUtility.GetIconNameForPlayer(_player);

        iconIsLocal.gameObject.SetActive(isLocalPlayer);
    }

    private void OnLocalPlayersChanged() {
        // Relies on SetupWithPlayer having run first so _player is set.
        bool isLocalPlayer = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>().GetIsPlayerLocal(_player);
        iconIsLocal.gameObject.SetActive(isLocalPlayer);
    }

    private void OnPlayerParamChange(ZGDfiPlayer.Param paramType, int paramValue, int paramDelta) {
        // Only frag changes reach the label; the delta is ignored and the new total is shown.
        if (paramType == ZGDfiPlayer.Param.Frags) {
            fragsLabel.text = paramValue.ToString();
        }
    }
}
