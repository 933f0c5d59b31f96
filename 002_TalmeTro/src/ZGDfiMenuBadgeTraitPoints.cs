/*
 * Shows a badge with a character's available trait points. It subscribes to trait-point changes on
 * push and unsubscribes on pop. On each change it re-queries the count one frame later instead of
 * using the value the event passes.
 */
using System.Collections;
using UnityEngine;

using NorroRel;
using JalriNor.Skeleton;

class ZGDfiMenuBadgeTraitPoints : ZGDfiMenuBadge
{
	private ZGDfiLabel _label;
	
	private int _traitPointCount;
	/// <summary>
	/// Zero scales the badge down to nothing rather than deactivating it. The GameObject stays
	/// active, so CoUpdateLabel can still be started on it.
	/// </summary>
	private int traitPointCount
	{
		get { return _traitPointCount; }
		set
		{
			_traitPointCount = value;
			_label.text = string.Format("{0}", _traitPointCount);
			
			gameObject.transform.localScale = _traitPointCount > 0 ? Vector3.one : Vector3.zero;
		}
	}

	
	private ZCharacterType	_characterType;
	
	protected override void DoStart()
	{
		Transform	t = this.transform.Find("lbl_badge");
		_label = t.GetComponent<ZGDfiLabel>();
	}
	
	protected override void DoPush()
	{
		_characterType = (ZCharacterType)(int)context;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventTraitPointsChanged += OnTraitPointsChanged;
		this.traitPointCount = ZGDfiProfileUtility.GetAvailableTraitPoints(_characterType);
	}
	
	protected override void DoPop()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventTraitPointsChanged -= OnTraitPointsChanged;
	}

	private void OnTraitPointsChanged(int traitPoints)
	{
		UpdateLabel();
	}
	
	private void UpdateLabel()
	{
		StartCoroutine(CoUpdateLabel());
	}
	
	private IEnumerator CoUpdateLabel()
	{
		// Waits one frame before reading the count again.
		yield return null;
		this.traitPointCount = ZGDfiProfileUtility.GetAvailableTraitPoints(_characterType);
	}
}
