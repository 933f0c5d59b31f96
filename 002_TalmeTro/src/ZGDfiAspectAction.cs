using System;
using UnityEngine;

/// <summary>
/// Runs the named actions found under its object: one sync action at a time (beginning one ends
/// the one before) and any number of async ones. The events carry the action name, so a network
/// master can replay them on its slaves.
/// </summary>
public class ZGDfiAspectAction : MonoBehaviour
{
	ZGDfiAction _actionSync;

	public event Action<string> eventActionSyncBegin = delegate { };
	public event Action<string> eventActionAsyncBegin = delegate { };
	public event Action<string> eventActionAsyncEnd = delegate { };

	public ZGDfiAction BeginActionSync(string actionName)
	{
		if (null != _actionSync)
		{
			_actionSync.TryEnd();
		}
		_actionSync = FindActionByPath<ZGDfiAction>(actionName, true, '/');
		eventActionSyncBegin(actionName);
		_actionSync.Begin();
		return _actionSync;
	}

	public void BeginActionAsync(string actionName)
	{
		eventActionAsyncBegin(actionName);
		FindActionByPath<ZGDfiAction>(actionName, true, '/').Begin();
	}

	public void EndActionAsync(string actionName)
	{
		FindActionByPath<ZGDfiAction>(actionName, true, '/').End();
		eventActionAsyncEnd(actionName);
	}

	public void TryEndActyonAsync(string actionName)
	{
		if (FindActionByPath<ZGDfiAction>(actionName, true, '/').isBegun)
		{
			EndActionAsync(actionName);
		}
	}

	/// <summary>
	/// The path goes down from this object, its parts split by separator. When shouldThrow is set,
	/// a missing action throws; otherwise it gives null.
	/// </summary>
	public T FindActionByPath<T>(string path, bool shouldThrow, char separator) where T : ZGDfiAction
	{
		Transform tr = transform.Find(path.Replace(separator, '/'));
		T action = (null != tr) ? tr.GetComponent<T>() : null;
		if (null == action && shouldThrow)
		{
			throw new ArgumentException("No action at path: " + path);
		}
		return action;
	}
}
