/*
 * Base class for NGUI overlay text. Start moves the object to its root's layer, adds a UIPanel and
 * a label using the font named by fontName, and anchors the label bottom-left with
 * viewportPosition as its relative offset. It then calls DoStart so subclasses can finish setting
 * up.
 */
using UnityEngine;

internal class ZGDfiOverlayBaseLabel : MonoBehaviour
{
    private UILabel _label = null;

    public string fontName = "courier_new_32";
    public float fontSize = 32;
    public UIWidget.Pivot localPivot = UIWidget.Pivot.BottomLeft;
    public Vector2 viewportPosition = new Vector2(0.5f, 0.5f);
    [SerializeField]
    private string _text = string.Empty;

    #region mono
    protected virtual void Start()
    {
        gameObject.layer = transform.root.gameObject.layer;

        var font = Resources.Load(fontName, typeof(UIFont)) as UIFont;
        gameObject.AddComponent<UIPanel>();
        // Built from the serialized _text, so text set in the inspector appears as soon as the
        // label is created.
        _label = NorroRel.ZUiUtility.CreateLabel(gameObject, text, font, fontSize);
        _label.pivot = localPivot;
        var anchor = _label.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.BottomLeft;
        anchor.relativeOffset = viewportPosition;

        DoStart();
    }
    #endregion

    #region properties
    /// <summary>
    /// Setting text before Start throws, because _label is only created there. Subclasses therefore
    /// set text in DoStart.
    /// </summary>
    public string text
    {
        get { return _text; }
        set
        {
            _text = value;
            _label.text = _text;
        }
    }
    #endregion

    protected virtual void DoStart() { }
}
