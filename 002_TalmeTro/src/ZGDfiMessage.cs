/*
 * A single on-screen message that starts its show-and-hide action on Start. When that action ends,
 * the message raises eventMessageHide and destroys itself. The label stays inactive for the first
 * frame after Awake and is turned on one frame later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ZGDfiAspectAction))]
class ZGDfiMessage : MonoBehaviour
{
    public ZGDfiLabel label;

    public string actionNameShowAndHide = "action_show_and_hide";

    /// <summary>
    /// Starts as an empty delegate, so Invoke works with no subscribers and needs no null check.
    /// </summary>
    System.Action _eventMessageHide = () => {};
    public event System.Action eventMessageHide {
        add    { _eventMessageHide += value; }
        remove { _eventMessageHide -= value; }
    }

    ZGDfiAspectAction _aspectAction;
    ZGDfiAction       _drivenAction;

    void Awake()
    {
        label.gameObject.active = false;
        StartCoroutine(CoActivateLabel());
    }
    
    void Start()
    {
        _aspectAction = GetComponent<ZGDfiAspectAction>();
        _drivenAction = _aspectAction.BeginActionSync(actionNameShowAndHide);
        _drivenAction.eventActionEnd += this.OnActionEnd;
    }

    public string text
    {
        get { return label.text; }
    }
    public void SetLocalizedText(ZGDfiLocalizedString localizedString)
    {
        label.SetLocalizedText(localizedString);
    }

    void OnActionEnd(ZGDfiAction action)
    {
        // Unsubscribes before Destroy, so the finished action keeps no handler pointing at a
        // destroyed object.
        _drivenAction.eventActionEnd -= this.OnActionEnd;
        _eventMessageHide.Invoke();
        Destroy(gameObject);
    }

    IEnumerator CoActivateLabel()
    {
        yield return null;
        label.gameObject.active = true;
    }
}
