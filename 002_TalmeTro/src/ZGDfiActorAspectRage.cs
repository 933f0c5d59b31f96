/*
 * Tracks an actor's rage from 0 to maxRageCount. The hit handlers scale a hit's rage value by the
 * actor's offence or defence multiplier and pass it to AddRage, which does nothing while enraged
 * and adds only if the strategy allows. SetRage raises eventRageChange only when the value really
 * changes. UseEnrage empties the gauge, while isEnrage itself is set from outside.
 */
using System;
using UnityEngine;


/// <summary>
/// Requirement:  ZGDfiActor
/// 20140724
/// </summary>
[RequireComponent(typeof(ZGDfiActor))]
public class ZGDfiActorAspectRage : MonoBehaviour {
	public const float maxRageCount = 100f;

	public string enrageImpactName = "enrage";                 // 怒气爆发时候播放的图案
	public string enrageActionName = "enrage";
	

    private ZGDfiActor _actor;
	private bool _isEnrage = false;				// 是否怒气爆发状态
	private float _rageCount = 0f;				// 怒气值

	private Action<float> _eventRageChange = (a) => { };
	public event Action<float> eventRageChange {
		add { _eventRageChange += value; }
		remove { _eventRageChange -= value; }
	}

	private Action<float> _eventRageTryAdd = (a) => { };
	public event Action<float> eventRageTryAdd {
		add { _eventRageTryAdd += value; }
		remove { _eventRageTryAdd -= value; }
	}

    /// <summary>
    /// _actor is set in Start, so calling AddRage or the hit handlers before Start would meet a
    /// null actor.
    /// </summary>
    void Start() {
		_actor = GetComponent<ZGDfiActor>();
    }


	public bool isEnrage { 
		get { return _isEnrage; }
		set { _isEnrage = value; }
	}

	public float rageCount {
		get { return _rageCount; }
	}

	public void AddRage(float rageDelta) {
		if (!_isEnrage) {
			// eventRageTryAdd fires even if the strategy then refuses the gain, but not while
			// enraged. Example: 90 + 20 is capped at 100.
			_eventRageTryAdd(rageDelta);

			if (_actor.strategy != null && _actor.strategy.permitions.shouldAddRage) {
				float nRageCount = Mathf.Min(_rageCount + rageDelta, maxRageCount);
				SetRage(nRageCount);
			}
		}
	}

	public void ReduceRage(float rageDelta) {
		// Ignores the enrage state and the strategy; the result floors at 0, so 10 − 30 gives 0.
		float nRageCount = Mathf.Max(_rageCount - rageDelta, 0f);
		SetRage(nRageCount);
	}

	public void SetRage(float rageCount) {
		// No event when the value is unchanged; for example, adding more rage at the cap of 100
		// raises nothing.
		if (_rageCount != rageCount) {
			_rageCount = rageCount;
			_eventRageChange(rageCount);
		}
    }

	public void UseEnrage() {
        SetRage(0f);
	}
	
	public void HandelHitAsOffender(ZGDfiImpactHit impactHit) {
		AddRage(impactHit.rageCountOffender * _actor.offenceRageMultiplier);
	}
				
	public void HandelHitAsDefender(ZGDfiImpactHit impactHit) {
        AddRage(impactHit.rageCountDefender * _actor.defenceRageMultiplier);
    }

}
