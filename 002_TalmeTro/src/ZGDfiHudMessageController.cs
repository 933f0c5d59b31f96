/*
 * Turns gameplay events into queued HUD messages. Start creates a major panel for countdowns and a
 * minor panel for time, bonus and combat notices. Both panels are parented and reset under this
 * object. Start then subscribes to eight dispatcher events, which OnDestroy removes when the
 * dispatcher still exists. Combat notices are filtered through the staff module, so only events
 * involving a local player produce text.
 */
using System;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiHudMessageController : MonoBehaviour
{
	public enum MessageType
	{
		Major,
		Minor
	}

	public GameObject prefabPanelMajor;

	public GameObject prefabPanelMinor;

	private ZGDfiGpModuleStaff _moduleStaff;

	private ZGDfiHudMessagePanel _messagePanelMajor;

	private ZGDfiHudMessagePanel _messagePanelMinor;

	public float messageShowInterval = 2f;

	private void Start()
	{
		_moduleStaff = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>();
		// Both panels are built before the subscriptions below, so no handler can fire while a
		// panel is still unassigned.
		GameObject panelMajor = (GameObject)UnityEngine.Object.Instantiate(prefabPanelMajor);
		_messagePanelMajor = panelMajor.GetComponent<ZGDfiHudMessagePanel>();
		panelMajor.transform.parent = base.transform;
		panelMajor.transform.LocalReset();
		GameObject panelMinor = (GameObject)UnityEngine.Object.Instantiate(prefabPanelMinor);
		_messagePanelMinor = panelMinor.GetComponent<ZGDfiHudMessagePanel>();
		panelMinor.transform.parent = base.transform;
		panelMinor.transform.LocalReset();
		// The staff module is cached here because the death, enrage and ultimate handlers use it
		// to ask whether a player is local.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSecondsLeft += OnSecondsLeft;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSecondsAdded += OnSecondsAdded;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventBonusPicked += OnBonusPicked;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventBonusComing += OnBonusComing;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie += OnActorDie;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorEnrage += OnActorEnrage;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate += OnActorUltimate;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStartDelaySecondsLeft += OnMatchStartDelaySecondsLeft;
	}

	private void OnDestroy()
	{
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
		{
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSecondsLeft -= OnSecondsLeft;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventSecondsAdded -= OnSecondsAdded;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventBonusPicked -= OnBonusPicked;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventBonusComing -= OnBonusComing;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie -= OnActorDie;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorEnrage -= OnActorEnrage;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate -= OnActorUltimate;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStartDelaySecondsLeft -= OnMatchStartDelaySecondsLeft;
		}
	}

	private void Update()
	{
	}

	private void OnSecondsLeft(float secondsLeft)
	{
		// The "seconds left" notice appears only when exactly 10 is reported. Countdown digits are
		// queued when ZMath.BoundII accepts the value against 1 and 3. Any other value queues
		// nothing.
		if (secondsLeft == 10f)
		{
			_messagePanelMajor.Enqueue(TalmeTro.ZLocUtility.StringFormat("gp_seconds_left_format", secondsLeft));
		}
		else if (ZMath.BoundII(secondsLeft, 1f, 3f))
		{
			_messagePanelMajor.Enqueue(TalmeTro.ZLocUtility.StringFormat("common_format_string", secondsLeft));
		}
	}

	private void OnSecondsAdded(float secondsAdded)
	{
		_messagePanelMinor.Enqueue(TalmeTro.ZLocUtility.StringFormat("gp_seconds_added_format", secondsAdded));
	}

	private void OnBonusPicked(string name, ZGDfiActor picker)
	{
		_messagePanelMinor.Enqueue(TalmeTro.ZLocUtility.String("gp_bonus_picked_up"));
	}

	private void OnBonusComing(string name)
	{
		_messagePanelMinor.Enqueue(TalmeTro.ZLocUtility.String("gp_bonus_appearing"));
	}

	private void OnActorDie(ZGDfiActor actor, ZGDfiActor actorHitter, bool isByDeathZone)
	{
		// A local victim gets a "killed" text if there was a hitter and a "suicide" text
		// otherwise. Failing that, a local hitter gets a "kill" text. A death with no hitter and a
		// non-local victim shows nothing.
		if (_moduleStaff.GetIsPlayerLocal(actor.player))
		{
			if (actorHitter != null)
			{
				_messagePanelMinor.Enqueue(TalmeTro.ZLocUtility.String("gp_self_killed"));
			}
			else
			{
				_messagePanelMinor.Enqueue(TalmeTro.ZLocUtility.String("gp_self_suicide"));
			}
		}
		else if (actorHitter != null && _moduleStaff.GetIsPlayerLocal(actorHitter.player))
		{
			_messagePanelMinor.Enqueue(TalmeTro.ZLocUtility.String("gp_self_kill"));
		}
	}

	private void OnActorEnrage(ZGDfiActor actor)
	{
		if (_moduleStaff.GetIsPlayerLocal(actor.player))
		{
			_messagePanelMinor.Enqueue(TalmeTro.ZLocUtility.String("gp_self_enrage"));
		}
	}

	private void OnActorUltimate(ZGDfiActor actor)
	{
		if (_moduleStaff.GetIsPlayerLocal(actor.player))
		{
			_messagePanelMinor.Enqueue(TalmeTro.ZLocUtility.String("gp_self_ultimate"));
		}
	}

	private void OnMatchStartDelaySecondsLeft(float secondsLeft)
	{
		// The test truncates the value. So 2.5 still counts as positive and is shown as a number,
		// while 0.7 truncates to 0 and queues the match-start text instead.
		if ((int)secondsLeft > 0)
		{
			_messagePanelMajor.Enqueue(TalmeTro.ZLocUtility.StringFormat("common_format_string", secondsLeft));
		}
		else
		{
			_messagePanelMajor.Enqueue(TalmeTro.ZLocUtility.String("gp_match_start"));
		}
	}
}
