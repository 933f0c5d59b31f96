/*
 * Spawns bonus units at this object's position: GenerateBonus starts a coroutine that plays the
 * create action, announces the bonus by prefab name, waits bonusCreateDelay seconds, starts the
 * highlight action, instantiates the prefab and raises eventBonusCreated with its ZGDfiBonusUnit.
 * isGenerating is true from the start of a spawn until the unit exists or DestroyBonus runs, which
 * stops any pending spawn, destroys the current unit and ends the highlight.
 */
using System;
using System.Collections;
using JalriNor.Skeleton;
using UnityEngine;
using JalriNor.Unity3d.Components;
using JalriNor.Utility;
using JalriNor.Model;
using JalriNor;

[RequireComponent(typeof(ZGDfiAspectAction))]
public class ZGDfiBonusPortal : MonoBehaviour
{

	[SerializeField]
	[HideInInspector]
	public ZSmartBlockFloat weightBlock = new ZSmartBlockFloat();

	#region Editor

	public float bonusInitialInterval = 10f;
	public float bonusGenerateInterval = 20f;
	public float bonusCreateDelay = 1f;
	public float bonusLifetime = 16f;

	public String actionNameCreate = "bonus_create";
	public String actionNameDestroy = "bonus_destroy";
	public String actionNameHighlight = "bonus_highlight";

    #endregion

	#region Event

	/// <summary>
	/// Starts with an empty delegate so raising it needs no null check.
	/// </summary>
	Action<ZGDfiBonusUnit> _eventBonusCreated = delegate {};

	public event Action<ZGDfiBonusUnit> eventBonusCreated {
		add { _eventBonusCreated += value; }
		remove { _eventBonusCreated -= value; }
	}

	#endregion

	ZGDfiAspectAction _aspectAction;
	ZGDfiAction _actionHighLight;

	ZGDfiBonusUnit _curBonusUnit;
	public ZGDfiBonusUnit curBonusUnit {
		get { return _curBonusUnit; }
	}

	Boolean _isGenerating;

    public Boolean isGenerating {
		get { return _isGenerating; }
	}

	void Start()
	{
		_aspectAction = GetComponent<ZGDfiAspectAction>();
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}

    public void GenerateBonus(GameObject goPrefab)
    {
        // Calling again before a spawn finishes runs both coroutines, and the later one overwrites
        // _curBonusUnit.
        StartCoroutine(CoCreateBonus(goPrefab));
    }

	public void DestroyBonus()
	{
		StopAllCoroutines();
		_isGenerating = false;
		// Requires _curBonusUnit and _actionHighLight to be set, as after a finished spawn;
		// TryDestroyBonus guards only the unit.
		Destroy(_curBonusUnit.gameObject);
        _curBonusUnit = null;
        _actionHighLight.End();
    }

	public void TryDestroyBonus()
	{
		if (_curBonusUnit != null) {
			DestroyBonus();
		}
	}

	IEnumerator CoCreateBonus(object prefab)
	{
		var goPrefab = (GameObject)prefab;

		_isGenerating = true;
		_aspectAction.BeginActionSync(actionNameCreate);
        ZGDfiEventDispatcher.sharedInstance.eventBonusComing.Invoke(goPrefab.name);
		yield return new WaitForSeconds(bonusCreateDelay);

        _actionHighLight = _aspectAction.BeginActionSync(actionNameHighlight);

        // If the prefab has no ZGDfiBonusUnit, _curBonusUnit becomes null and the event receives
        // null.
        var goBonus = Instantiate(goPrefab, transform.position, Quaternion.identity) as GameObject;
		_curBonusUnit = goBonus.GetComponent<ZGDfiBonusUnit>();
		_isGenerating = false;
		_eventBonusCreated(_curBonusUnit);
	}

}
