/*
 * Runs a named steps action on the sibling ZGDfiAspectAction and reports the script's start and
 * end through two events. Begin starts the action and listens for its end. The script finishes
 * either when that action ends on its own or when End or TryEnd is called. Ending unsubscribes,
 * stops the action and raises eventScriptEnd.
 */
using UnityEngine;

[RequireComponent(typeof(ZGDfiAspectAction))]
class ZGDfiHiScript :
    MonoBehaviour
{
    private ZGDfiAspectAction _aspectAction;

    public string actionStepsName = "steps";

    private ZGDfiAction _stepsAction;

    private bool _isBegun = false;

    /// <summary>
    /// Empty delegates let Invoke run with no subscribers and no null check.
    /// </summary>
    private System.Action <ZGDfiHiScript> _eventScriptBegun = delegate {};
    private System.Action <ZGDfiHiScript> _eventScriptEnd = delegate {};

    public event System.Action <ZGDfiHiScript> eventScriptBegun
    {
        add {
            _eventScriptBegun += value;
        }
        remove {
            _eventScriptBegun -= value;
        }
    }

    public event System.Action <ZGDfiHiScript> eventScriptEnd
    {
        add {
            _eventScriptEnd += value;
        }
        remove {
            _eventScriptEnd -= value;
        }
    }

    public bool isBegun
    {
        get {
            return _isBegun;
        }
    }

    public void Begin ()
    {
        _isBegun = true;

        _aspectAction = GetComponent <ZGDfiAspectAction> ();
        _stepsAction = _aspectAction.BeginActionSync (actionStepsName);
        _stepsAction.eventActionEnd += OnStepsEnd;
        _eventScriptBegun.Invoke (this);
    }

    /// <summary>
    /// Needs a prior Begin, since _stepsAction is dereferenced; TryEnd is the guarded form.
    /// </summary>
    public void End ()
    {
        _isBegun = false;

        // Unsubscribing first stops the action's own end event from calling End a second time
        // through OnStepsEnd.
        _stepsAction.eventActionEnd -= OnStepsEnd;
        _stepsAction.TryEnd ();
        _stepsAction = null;
        _eventScriptEnd.Invoke (this);
    }

    public void TryEnd ()
    {
        if (_isBegun) {
            End ();
        }
    }

    /// <summary>
    /// When the steps action finishes by itself, the script ends too.
    /// </summary>
    private void OnStepsEnd (ZGDfiAction action)
    {
        End ();
    }
}
