using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the actions on its child objects and runs them one after another, in child order; it ends
/// after the last one ends. Ending it early ends the running child.
/// </summary>
public class SyviLiaActionContainer : ZGDfiAction
{
	List<ZGDfiAction> _actions;
	ZGDfiAction _curAction;

	/// <summary>
	/// The actions on the direct children, in child order.
	/// </summary>
	protected List<ZGDfiAction> actions
	{
		get
		{
			if (null == _actions)
			{
				_actions = new List<ZGDfiAction>();
				foreach (Transform child in transform)
				{
					var action = child.GetComponent<ZGDfiAction>();
					if (null != action)
					{
						_actions.Add(action);
					}
				}
			}
			return _actions;
		}
	}

	protected override void DoBegin()
	{
		RunActionAt(0);
	}

	protected override void DoEnd()
	{
		if (null != _curAction)
		{
			var action = _curAction;
			_curAction = null;
			action.eventActionEnd -= OnInnerActionEnd;
			action.TryEnd();
		}
	}

	/// <summary>
	/// Runs one child; when it ends, OnActionDone decides what follows.
	/// </summary>
	protected void RunAction(ZGDfiAction action)
	{
		_curAction = action;
		action.eventActionEnd += OnInnerActionEnd;
		action.Begin();
	}

	/// <summary>
	/// In a sequence, the next child runs; after the last, the container ends.
	/// </summary>
	protected virtual void OnActionDone(ZGDfiAction action)
	{
		RunActionAt(actions.IndexOf(action) + 1);
	}

	void RunActionAt(int index)
	{
		if (index < actions.Count)
		{
			RunAction(actions[index]);
		}
		else
		{
			End();
		}
	}

	void OnInnerActionEnd(ZGDfiAction action)
	{
		action.eventActionEnd -= OnInnerActionEnd;
		_curAction = null;
		OnActionDone(action);
	}
}
