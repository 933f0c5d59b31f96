/*
 * Keeps a row of status icons in sync with an actor's active statuses. Attach creates icons for
 * the statuses already set and subscribes to set and unset events. Icons are placed left to right
 * at paddingX spacing. The dictionary finds an icon by status, and the list keeps their on-screen
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ZGDfiHudActorStatus : MonoBehaviour
{
	public UIAtlas atlas;

	private ZGDfiActor _actor;

	public Vector2 iconSize = new Vector2(20f, 20f);

	public float paddingX = 20f;

	private Dictionary<ZGDfiActor.StatusType, UISprite> _statusTypeToIcon = new Dictionary<ZGDfiActor.StatusType, UISprite>();

	private List<UISprite> _icons = new List<UISprite>();

	private void Start()
	{
	}

	private void OnDestroy()
	{
		Detach(_actor);
	}

	public void Attach(ZGDfiActor actor)
	{
		_actor = actor;
		foreach (ZGDfiActor.StatusType item in _actor.GetSetStatuses())
		{
			StatusIconAdd(item);
		}
		actor.eventStatusSet += OnStatusSet;
		actor.eventStatusUnset += OnStatusUnset;
	}

	public void Detach(ZGDfiActor actor)
	{
		_actor = null;
		actor.eventStatusSet -= OnStatusSet;
		actor.eventStatusUnset -= OnStatusUnset;
	}

	private void OnStatusSet(ZGDfiActor.StatusType statusType)
	{
		StatusIconAdd(statusType);
	}

	private void OnStatusUnset(ZGDfiActor.StatusType statusType)
	{
		StatusIconRemove(statusType);
	}

	private void StatusIconAdd(ZGDfiActor.StatusType statusType)
	{
		GameObject gameObject = new GameObject("spt_" + statusType);
		gameObject.layer = base.gameObject.layer;
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = iconSize;
		// A new icon goes into the next free slot, whose index is the current icon count.
		// Dictionary.Add throws if the same status is added twice without being removed first.
		gameObject.transform.localPosition = GetIconPosition(_statusTypeToIcon.Count);
		UISprite sprite = gameObject.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = ZGDfiHudUtility.GetIconNameForStatus(statusType);
		_statusTypeToIcon.Add(statusType, sprite);
		_icons.Add(sprite);
	}

	private void StatusIconRemove(ZGDfiActor.StatusType statusType)
	{
		UISprite sprite = _statusTypeToIcon[statusType];
		int index = _icons.IndexOf(sprite);
		// Every icon after the removed one shifts left by one slot. For example, icons at x 0, 20
		// and 40: removing the middle one moves the last icon to 20. Looking up a status that has
		// no icon throws KeyNotFoundException.
		for (int i = index + 1; i < _icons.Count; i++)
		{
			_icons[i].transform.localPosition = GetIconPosition(i - 1);
		}
		_statusTypeToIcon.Remove(statusType);
		_icons.Remove(sprite);
		UnityEngine.Object.Destroy(sprite.gameObject);
	}

	private Vector2 GetIconPosition(int index)
	{
		Vector2 position = Vector2.zero;
		position.x = (float)index * paddingX;
		return position;
	}
}
