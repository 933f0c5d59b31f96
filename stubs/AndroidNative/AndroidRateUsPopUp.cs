// Stand-in for Stan's Android Native plug-in (not the plug-in): the rate-us pop-up and its event.
// No dialog is shown off-device: the host gives the user's answer to the pop-up that is open (hostAnswer).
// The project declares the plug-in's delegates (DataEventHandlerFunction) and AndroidDialogResult; this
// assembly cannot name them, so listeners are Action<CEvent>: the callers pass method groups, which convert.
using System;
using System.Collections.Generic;

/// <summary>What a listener receives: the event's name, its data (e.g. an AndroidDialogResult) and the
/// object that dispatched it.</summary>
public class CEvent {
	public readonly string name;
	public readonly object data;
	public readonly object dispatcher;

	public CEvent(string name, object data, object dispatcher) { this.name = name; this.data = data; this.dispatcher = dispatcher; }
}

/// <summary>The "rate this app" dialog.</summary>
public class AndroidRateUsPopUp {
	static AndroidRateUsPopUp _open;
	readonly Dictionary<string, List<Action<CEvent>>> _listeners = new Dictionary<string, List<Action<CEvent>>>();

	public string title;
	public string message;
	public string url;

	public static AndroidRateUsPopUp Create(string title, string message, string url) {
		return _open = new AndroidRateUsPopUp { title = title, message = message, url = url };
	}

	/// <summary>The host's part: the user answers the pop-up that is open (result: an AndroidDialogResult), which
	/// closes it and dispatches "complete" with that result. False when none is open.</summary>
	public static bool hostAnswer(object result) {
		AndroidRateUsPopUp popUp = _open;
		_open = null;
		if (popUp == null) return false;
		popUp.dispatchEvent("complete", result);
		return true;
	}

	public void addEventListener(string eventName, Action<CEvent> handler) {
		List<Action<CEvent>> list;
		if (!_listeners.TryGetValue(eventName, out list)) _listeners[eventName] = list = new List<Action<CEvent>>();
		list.Add(handler);
	}

	public void removeEventListener(string eventName, Action<CEvent> handler) {
		List<Action<CEvent>> list;
		if (_listeners.TryGetValue(eventName, out list)) list.Remove(handler);
	}

	/// <summary>Calls the listeners of eventName with a CEvent holding data and this pop-up.</summary>
	public void dispatchEvent(string eventName, object data) {
		List<Action<CEvent>> list;
		if (!_listeners.TryGetValue(eventName, out list)) return;
		CEvent e = new CEvent(eventName, data, this);
		foreach (Action<CEvent> handler in list.ToArray()) handler(e);
	}
}
