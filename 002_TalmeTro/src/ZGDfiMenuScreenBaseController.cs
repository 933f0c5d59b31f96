using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor.CoreLibrary;
using JalriNor.Events;
using JalriNor.Global;
using JalriNor.Skeleton;

/// <summary>
/// A screen controller base class.
/// </summary>
internal class ZGDfiMenuScreenBaseController : MonoBehaviour
{
    public ZGDfiMenuScreenObserver[] observers;
    
    private bool _isShown;
    private ZGDfiIMenuController _menuController;
    private ZGDfiUiGridCellController _gridCellController;
    
    /// <summary>
    /// Use this for early initialization on derived classes.
    /// </summary>
    protected virtual void Start()
    {
        // Requires an object named "menu_panel" holding a ZGDfiMenuController in the scene at
        // start.
        GameObject menuGameObject = GameObject.Find("menu_panel");
        this._menuController = menuGameObject.GetComponent<ZGDfiMenuController>();
        
        this._gridCellController = this.GetComponent<ZGDfiUiGridCellController>();
        // The grid cells stay locked until the screen is shown, so a hidden screen takes no cursor
        // input.
        this._gridCellController.Lock();
        this._gridCellController.Init(null);
        
        DoStart();
    }
    
    /// <summary>
    /// Called on destroy.
    /// </summary>
    protected virtual void OnDestroy()
    {
        DoOnDestroy();
    }
    
    /// <summary>
    /// The screen type.
    /// </summary>
    /// <value>The type of the screen.</value>
    public virtual ZGDfiMenuScreenType screenType
    {
        get
        {
            return ZGDfiMenuScreenType.Unknown;
        }
    }

    /// <summary>
    /// The screen active value.
    /// </summary>
    /// <value>The type of the screen active.</value>
    public bool isShown
    {
        get
        {
            return this._isShown;
        }
    }
    
    protected Vector3 anchorOffsetActive
    {
        get
        {
            // Offsets are scaled by 0.01, so -6 becomes -0.06 of the anchor's relative space.
            return (Vector3)new Vector2(0.0f, -6.0f * 0.01f);
        }
    }
    
    protected Vector3 anchorOffsetPassive
    {
        get
        {
            // The passive offset pushes the screen 5 anchor widths to the right, off the visible
            // area.
            return (Vector3)new Vector2(500.0f * 0.01f, -6.0f * 0.01f);
        }
    }

    /// <summary>
    /// The menu controller.
    /// </summary>
    /// <value>The menu controller.</value>
    protected ZGDfiIMenuController menuController
    {
        get
        {
            return this._menuController;
        }
    }
    
    /// <summary>
    /// Returns the active position.
    /// </summary>
    /// <value>The position of the local.</value>
    protected virtual Vector3 localPosActive
    {
        get
        {
            return new Vector3(0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Returns the passive position.
    /// </summary>
    /// <value>The position of the local.</value>
    protected virtual Vector3 localPosPassive
    {
        get
        {
            return new Vector3(0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Use as Start derived method.
    /// </summary>
    protected virtual void DoStart()
    {
    }

    /// <summary>
    /// Use as OnDestroy derived method.
    /// </summary>
    protected virtual void DoOnDestroy()
    {
    }
    
    /// <summary>
    /// Use as Show derived method.
    /// </summary>
    /// <param name="context">Context.</param>
    protected virtual void DoShow(object context)
    {
    }

    /// <summary>
    /// Use as Hide derived method.
    /// </summary>
    protected virtual void DoHide()
    {
    }
    
    private void ChangePos(bool isActive)
    {
        UIAnchor uiAnchor = base.gameObject.GetComponent<UIAnchor>();
        // An enabled anchor would overwrite a direct position each frame, so the offset is moved
        // instead.
        if(uiAnchor != null && uiAnchor.enabled)
        {
            uiAnchor.relativeOffset = (Vector2)(isActive ? anchorOffsetActive : anchorOffsetPassive);
        }
        else
        {
            this.transform.localPosition = isActive ? this.localPosActive : this.localPosPassive;
        }
    }

    /// <summary>
    /// Show the specified context.
    /// </summary>
    /// <param name="context">Context.</param>
    public void Show(object context = null)
    {
        // The derived screen sets itself up before the shown flag, position and observers change.
        DoShow(context);
        this._isShown = true;
        ChangePos(true);
        
        // Observers is a public array set in the scene; a null array fails here.
        foreach (var observer in observers)
        {
            observer.Observe(this, true);
        }
        
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart.Invoke(screenType);
        
        // Cells are unlocked before the cursor reset so the cursor can land on this screen.
        this._gridCellController.Unlock();
        
        ZGDfiUiGridState uiState = ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.GetUiState(null);
        uiState.TryResetupCursor();
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
        DoHide();
        this._isShown = false;
        ChangePos(false);
        
        foreach (var observer in observers)
        {
            observer.Observe(this, false);
        }
        
        // Cells are locked last, after observers have seen the screen leave.
        this._gridCellController.Lock();
    }
}
