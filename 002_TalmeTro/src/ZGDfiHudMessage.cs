/*
 * Shows one message: it runs an action named by actionNameShowAndHide on the required
 * ZGDfiAspectAction, then destroys itself when that action ends. Before destroying itself, it
 * raises eventMessageHide. The label is hidden in Awake and enabled again one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ZGDfiAspectAction))]
internal class ZGDfiHudMessage : MonoBehaviour
{
	public ZGDfiLabel label;

	public string actionNameShowAndHide = "action_show_and_hide";

	private ZGDfiAspectAction _aspectAction;

	private ZGDfiAction _drivenAction;

	/// <summary>
	/// Starting with an empty delegate means invoking the event never meets null, even after every
	/// outside subscriber is removed.
	/// </summary>
	private Action _eventMessageHide = delegate
	{
	};

	public event Action eventMessageHide
	{
		add
		{
			_eventMessageHide += value;
		}
		remove
		{
			_eventMessageHide -= value;
		}
	}

	private void Awake()
	{
		label.gameObject.SetActive(false);
		StartCoroutine(CoActivateLabel());
	}

	private void Start()
	{
		_aspectAction = GetComponent<ZGDfiAspectAction>();
		_drivenAction = _aspectAction.BeginActionSync(actionNameShowAndHide);
		_drivenAction.eventActionEnd += OnActionEnd;
	}

	public string text
	{
		get
		{
			return label.text;
		}
	}

	public void SetLocalizedText(ZGDfiLocalizedString localizedString)
	{
		label.SetLocalizedText(localizedString);
	}

	private void OnActionEnd(ZGDfiAction action)
	{
		_drivenAction.eventActionEnd -= OnActionEnd;
		_eventMessageHide();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator CoActivateLabel()
	{
		// Waiting one frame keeps the label inactive through the first frame after creation.
		yield return null;
		label.gameObject.SetActive(true);
	}
}
