/*
 * Turns gameplay events into short localized on-screen messages. Start creates a major and a minor
 * message panel as children, then subscribes to the event dispatcher; OnDestroy unsubscribes only
 * if the dispatcher still exists. Countdown messages go to the major panel. Bonus events and
 * combat events involving the local player go to the minor panel. Each panel shows its queued
 * messages one at a time. Deaths, enrages and ultimates that do not involve the local player
 * produce no message.
 */
using UnityEngine;

using TalmeTro;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.UnityAux;

class ZGDfiMessageController : MonoBehaviour
{
    public enum MessageType
    {
        Major,
        Minor,
    }

    public GameObject prefabPanelMajor;
    public GameObject prefabPanelMinor;

    ZGDfiGpModuleFfa    _moduleFfa;
    ZGDfiMessagePanel _messagePanelMajor;
    ZGDfiMessagePanel _messagePanelMinor;

    public float messageShowInterval = 2.0f;

	// Use this for initialization
	void Start ()
	{
	    // Cached so the death, enrage and ultimate handlers can compare actors against the local
	    // player.
	    _moduleFfa = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleFfa>();

        GameObject goPanelMajor = (GameObject)Instantiate(prefabPanelMajor);
        _messagePanelMajor = goPanelMajor.GetComponent<ZGDfiMessagePanel>();
	    goPanelMajor.transform.parent = transform;
	    goPanelMajor.transform.LocalReset();

        GameObject goPanelMinor = (GameObject)Instantiate(prefabPanelMinor);
        _messagePanelMinor = goPanelMinor.GetComponent<ZGDfiMessagePanel>();
	    goPanelMinor.transform.parent = transform;
	    goPanelMinor.transform.LocalReset();

	    // Event handlers.
	    ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventSecondsLeft     += this.OnSecondsLeft;
        ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventBonusPicked    += this.OnBonusPicked;
        ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventBonusComing    += this.OnBonusComing;
        ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventActorDie       += this.OnActorDie;
        ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventActorEnrage    += this.OnActorEnrage;
        ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate += this.OnActorUltimate;
	}

	void OnDestroy()
	{
        if (ZScriptSingleton<ZGDfiEventDispatcher>.hasInstance) {
            ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventSecondsLeft        -= this.OnSecondsLeft;
            ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventBonusPicked        -= this.OnBonusPicked;
            ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventBonusComing        -= this.OnBonusComing;
            ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventActorDie           -= this.OnActorDie;
            ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventActorEnrage        -= this.OnActorEnrage;
            ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate-= this.OnActorUltimate;
        }
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnSecondsLeft(float secondsLeft)
	{
        // An exact float comparison: a report of exactly 10 shows the formatted seconds-left
        // message, but a report of 9.98 does not.
        if (secondsLeft == 10) {
            ZGDfiLocalizedString locString = ZLocUtility.StringFormat("gp_seconds_left_format", secondsLeft);
            _messagePanelMajor.Enqueue(locString);
        } else if (ZMath.BoundII(secondsLeft, 1.0f, 3.0f)) {
            ZGDfiLocalizedString locString = ZLocUtility.StringFormat("common_format_string", secondsLeft);
            _messagePanelMajor.Enqueue(locString);
        }
	}

    /// <summary>
    /// Every pickup shows the same text, whatever the bonus name.
    /// </summary>
    void OnBonusPicked(string name)
    {
        ZGDfiLocalizedString locString = ZLocUtility.String("gp_bonus_picked_up");
        _messagePanelMinor.Enqueue(locString);
    }

    void OnBonusComing(string name)
    {
        ZGDfiLocalizedString locString = ZLocUtility.String("gp_bonus_appearing");
        _messagePanelMinor.Enqueue(locString);
    }

    void OnActorDie(ZGDfiActor actor, ZGDfiActor actorHitter)
    {
        // When the local player dies, a non-null hitter means it was killed by another actor; a
        // null hitter means suicide.
        if (actor == _moduleFfa.localPlayer.actor) {
            if (actorHitter != null) {
                ZGDfiLocalizedString locString = ZLocUtility.String("gp_self_killed");
                _messagePanelMinor.Enqueue(locString);
            } else {
                ZGDfiLocalizedString locString = ZLocUtility.String("gp_self_suicide");
                _messagePanelMinor.Enqueue(locString);
            }
        } else if (actorHitter == _moduleFfa.localPlayer.actor) {
            ZGDfiLocalizedString locString = ZLocUtility.String("gp_self_kill");
            _messagePanelMinor.Enqueue(locString);
        }
    }

    void OnActorEnrage(ZGDfiActor actor)
    {
        // Only the local player's enrage is announced.
        if (actor == _moduleFfa.localPlayer.actor) {
            ZGDfiLocalizedString locString = ZLocUtility.String("gp_self_enrage");
            _messagePanelMinor.Enqueue(locString);
        }
    }

    void OnActorUltimate(ZGDfiActor actor)
    {
        // Only the local player's ultimate attack is announced.
        if (actor == _moduleFfa.localPlayer.actor) {
            ZGDfiLocalizedString locString = ZLocUtility.String("gp_self_ultimate");
            _messagePanelMinor.Enqueue(locString);
        }
    }
}
