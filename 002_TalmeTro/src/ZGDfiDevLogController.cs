/*
 * Shows a dimmed on-screen log of debug messages, stacked upward from the bottom-left corner of a
 * panel. Messages arrive through the ZDebug pre-display event and are buffered only while the log
 * is shown. Update turns them into labels. Each new label pushes the older ones up by its own
 * height, and labels that reach the panel's top edge are destroyed oldest first. Hiding the log
 * destroys every label and drops pending messages.
 */
using UnityEngine;
using System.Collections.Generic;

using JalriNor;
using JalriNor.UnityAux;

class ZGDfiDevLogController : UnityEngine.MonoBehaviour
{
    private UIFont _uiFont;
    private GameObject _goPanelRoot;
    private GameObject _goLabels;

    private Vector2 _contentSize;

    private Queue<GameObject> _queueGoLabels   = new Queue<GameObject>();
    private Queue<string>     _queueNewMessages = new Queue<string>();

    public string resourceFontName = "courier_new_32";
    public float  fontSize = 14.0f;
    public float  yOffset = 30.0f;

    bool _isShown;

    void Start()
    {
      _uiFont = UnityEngine.Resources.Load(resourceFontName, typeof(UIFont)) as UIFont;

      ZGDfiHudConductor hudConductor = ZGDfiHudConductor.Find();

      Vector2 size = hudConductor.uiSize;
      // The panel is half the HUD width and its full height; for example, a 1024x768 HUD gives a
      // 512x768 panel.
      _contentSize = new Vector2(size.x / 2.0f, size.y);

      _goLabels    = new GameObject("labels");
      _goLabels.transform.parent = transform;
      _goLabels.transform.LocalReset();
      // Puts the label origin at -contentSize, so new labels start at the bottom-left of an area
      // that ends at this object's origin.
      _goLabels.transform.localPosition = -1.0f * _contentSize;

      GameObject goBackground = new UnityEngine.GameObject("background");
      goBackground.transform.parent = transform;
      goBackground.transform.LocalReset();

      ZGDfiFilledRect filledRect = goBackground.AddComponent<ZGDfiFilledRect>();
      filledRect.color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
      filledRect.pivot = Vector2.one;
      filledRect.transform.localScale = new Vector3(_contentSize.x, _contentSize.y, 1.0f);

      // Starts hidden, matching _isShown being false, so messages are ignored until
      // ChangeIsShown(true).
      gameObject.SetActiveRecursively(false);

      ZGameObjectExt.SetLayerRecursively(gameObject, gameObject.layer);

      ZDebug.eventPreDisplayMessage += this.OnPreDisplayMessage;
    }
    void OnDestroy()
    {
      ZDebug.eventPreDisplayMessage -= this.OnPreDisplayMessage;
    }

    void Update()
    {
        // Each new label appears at the container origin and every older label moves up by the new
        // label's height, so the newest label stays at the bottom.
        while (_queueNewMessages.Count > 0) {
            string message = _queueNewMessages.Dequeue();

            Vector2 labelSize = Vector2.zero;
            GameObject goNewLabel = AddLabelToContainer(message, out labelSize);

            foreach (GameObject goOldLabel in _queueGoLabels) {
                goOldLabel.transform.LocalTranslate(new Vector3(0.0f, labelSize.y, 0.0f));
            }

            _queueGoLabels.Enqueue(goNewLabel);
        }

        // Labels are queued oldest first and the oldest sits highest, so pruning from the front
        // can stop at the first label still below the top edge.
        while (_queueGoLabels.Count > 0) {
            GameObject goLabel = _queueGoLabels.Peek();

            if (goLabel.transform.localPosition.y >= _contentSize.y) {
                GameObject goLabelDead = _queueGoLabels.Dequeue();
                Destroy(goLabelDead);
            } else {
                break;
            }
        }
    }

    // Property: isShown
    public bool isShown
    {
      get { return _isShown; }
    }
    public void ChangeIsShown(bool isShown)
    {
        _isShown = isShown;
        gameObject.SetActiveRecursively(isShown);

        // Hiding clears both queues, so showing the log again starts from an empty panel.
        if (!isShown) {
            while (_queueGoLabels.Count > 0) {
                GameObject dyingLabel = _queueGoLabels.Dequeue();
                Destroy(dyingLabel);
            }
            _queueNewMessages.Clear();
        }
    }

    GameObject AddLabelToContainer(string text, out Vector2 outLabelSize)
    {
        UILabel label = NGUITools.AddWidget<UILabel>(_goLabels);
        label.gameObject.layer = gameObject.layer;

        label.font          = _uiFont;
        label.multiLine     = true;
        // Wraps text to the panel width, with at most ten lines per message.
        label.maxLineCount  = 10;
        label.lineWidth     = (int)_contentSize.x;
        label.transform.LocalReset();
        label.transform.localScale = new Vector3(fontSize, fontSize, 1.0f);
        label.pivot         = UIWidget.Pivot.BottomLeft;
        label.text          = text;
        label.color         = Color.white;

        Vector2 size = Vector2.zero;
        // relativeSize is measured in units of the label's scale, so multiplying by the fontSize
        // scale gives the size in container units, which is used as the push-up distance.
        size.x = label.relativeSize.x * label.cachedTransform.localScale.x;
        size.y = label.relativeSize.y * label.cachedTransform.localScale.y;
        outLabelSize = size;

        return label.gameObject;
    }


    void OnPreDisplayMessage(string message)
    {
        if (_isShown) {
            // Keeps at most five pending messages per drain and adds "..." as a sixth entry.
            // Anything after that is dropped until Update empties the queue.
            if (_queueNewMessages.Count < 5) {
                _queueNewMessages.Enqueue(message);
            } else if (_queueNewMessages.Count == 5) {
                _queueNewMessages.Enqueue("...");
            }
        }
    }
}
