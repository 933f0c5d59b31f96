/*
 * Base for popup windows: Show activates the object, pushes it onto the shared UI grid manager's
 * state stack and initializes the grid cell controller before the DoShow hook, and Hide undoes
 * these steps before DoHide. Subclasses customize through DoStart, DoShow and DoHide.
 */
using JalriNor.Skeleton;
using UnityEngine;

internal class ZGDfiPopupView : MonoBehaviour {
    private bool _isShown;

    private ZGDfiUiGridCellController _gridCellController;

	public bool isShown {
        get {
            return _isShown;
        }
    }

    /// <summary>
    /// A subclass overriding Awake must call this base, or Show and Hide meet a null grid cell
    /// controller.
    /// </summary>
    protected virtual void Awake() {
        _gridCellController = GetComponent<ZGDfiUiGridCellController>();
    }

	public void Start () {
		DoStart();
	}

    public void Show() {
        _isShown = true;

        gameObject.SetActive(true);
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.PushUiState(this);
        
        _gridCellController.Init(this);

        DoShow();
    }

    public void Hide() {
        _isShown = false;
        
        _gridCellController.Deinit();
        gameObject.SetActive(false);
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.PopUiState(this);

        DoHide();
    }

    public void DestroyPopup() {
        Destroy(gameObject);
    }

	#region Virtual
	protected virtual void DoStart() {
	}

    protected virtual void DoShow() {
    }

    protected virtual void DoHide() {
    }
	#endregion
}
