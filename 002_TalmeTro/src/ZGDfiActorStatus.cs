/*
 * Keeps a horizontal row of status icons in step with an actor. Attach builds an icon for every
 * status the actor already has, then subscribes to set and unset events. Each new icon goes to the
 * next slot at index times paddingX. Removing one slides every later icon one slot left and
 * destroys the sprite. The dictionary finds an icon by status type and the list keeps slot order,
 * so both must change together. OnDestroy unsubscribes from the actor.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

using JalriNor.UnityAux;


internal class ZGDfiActorStatus : MonoBehaviour {
	public UIAtlas atlas;
	public Vector2 iconSize = new Vector2(20f, 20f);
	public float paddingX = 20f;
	private ZGDfiActor _actor;
	private Dictionary<ZGDfiActor.StatusType, UISprite> _statusTypeToIcon = 
		new Dictionary<ZGDfiActor.StatusType, UISprite>();
	private List<UISprite> _icons = new List<UISprite>();



	// From Monobehavior

	private void Start() {

	}

	private void OnDestroy() {
		// Removes both event handlers so the actor stops calling into this component after it is
		// destroyed.
		Detach(_actor);
	}



	// Setup

	public void Attach(ZGDfiActor actor) {
		_actor = actor;

		// Existing statuses are drawn before subscribing, so later changes arrive only as events.
		foreach(var curStatusType in _actor.GetSetStatuses()) {
			StatusIconAdd(curStatusType);
		}

		actor.eventStatusSet += OnStatusSet;
		actor.eventStatusUnset += OnStatusUnset;
	}

	public void Detach(ZGDfiActor actor) {
		_actor = null;
		actor.eventStatusSet -= OnStatusSet;
		actor.eventStatusUnset -= OnStatusUnset;
	}


	// Callbacks

	private void OnStatusSet(ZGDfiActor.StatusType statusType) {
		StatusIconAdd(statusType);
	}

	private void OnStatusUnset(ZGDfiActor.StatusType statusType) {
		StatusIconRemove(statusType);
	}



	// Utility

	private void StatusIconAdd(ZGDfiActor.StatusType statusType) {
		var go = new GameObject("spt_" + statusType);
		go.layer = gameObject.layer;

		go.transform.parent = transform;
		go.transform.localScale = iconSize;
		// The icon count is the next free slot: with two icons and paddingX 20 the new one goes to
		// x = 40.
		go.transform.localPosition = GetIconPosition(_statusTypeToIcon.Count);

		var iconScript = go.AddComponent<UISprite>();
		iconScript.atlas = atlas;
		iconScript.spriteName = ZGDfiHudUtility.GetIconNameForStatus(statusType);

		// Dictionary.Add throws if the same status type is added twice without an unset in
		// between.
		_statusTypeToIcon.Add(statusType, iconScript);
		_icons.Add(iconScript);
	}

	private void StatusIconRemove(ZGDfiActor.StatusType statusType) {
		// The indexer throws if this status type has no icon.
		var iconScript = _statusTypeToIcon[statusType];
		int iconScriptIndex = _icons.IndexOf(iconScript);
		// Removing the icon at slot 1 of 4 moves the icons in slots 2 and 3 to slots 1 and 2,
		// which keeps the row gap-free.
		for(var index = iconScriptIndex + 1; index < _icons.Count; index++) {
			_icons[index].transform.localPosition = GetIconPosition(index - 1);
		}

		_statusTypeToIcon.Remove(statusType);
		_icons.Remove(iconScript);
		Destroy(iconScript.gameObject);
	}

	private Vector2 GetIconPosition(int index) {
		var pos = new Vector2(index * paddingX, 0f);
		return pos;
	}
}
