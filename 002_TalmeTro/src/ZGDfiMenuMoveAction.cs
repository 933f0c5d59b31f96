/*
 * Slides a menu item between two local positions, posActive and posPassive, at a fixed speed per
 * axis, driven from Update while a move is running. StartMove may first copy the positions and
 * speed from a child under "actions/<name>". It then picks the start point and offset from the
 * direction, sets the velocity and flags the move. Each Update calls MoveItem until the item
 * passes the offset, at which point it snaps to the end point. StartMove also unlocks the item's
 * "btn_submenu" button only when moving to the active state, and locks it otherwise.
 */
using UnityEngine;

/// <summary>
/// Menu move action.
/// </summary>
internal class ZGDfiMenuMoveAction : MonoBehaviour
{
    public Vector2 posActive = Vector2.zero;
    public Vector2 posPassive = Vector2.zero;
    public float velocity;
    
    private bool _isMoving;
    private Vector2 _startLocation = Vector2.zero;
    private Vector2 _offset = Vector2.zero;
    private Vector2 _velocityVector = Vector2.one;

    private void Start()
    {
        this._isMoving = false;
    }

    private void Update()
    {
        if (this._isMoving)
        {
            this._isMoving = MoveItem();
        }
    }
    
    public bool isMoving
    {
        get
        {
            return this._isMoving;
        }
    }

    public void StartMove(ZGDfiMenuScreenRootController.MenuItemState moveDir, string actionName)
    {
        SetupLocalPos(actionName);
        // Moving to active starts from posPassive, and moving to passive starts from posActive;
        // any other state gives a zero start and offset. The item is not placed at the start
        // point, and distance travelled is measured from it.
        this._startLocation = GetStartLocation(moveDir);
        this._offset = GetOffset(moveDir);
        // Each axis moves at the full velocity in the direction of its offset's sign, so with
        // velocity 100 and offset (300, -50) the step is (100, -100) per second. An axis with zero
        // offset does not move.
        this._velocityVector = GetUnitVector(this._offset) * velocity;
        this._isMoving = true;
        SetIsEnabled(moveDir == ZGDfiMenuScreenRootController.MenuItemState.StateActive);
    }
    
    public void StopMove()
    {
        this._isMoving = false;
    }
    
    public void SetupInitialState()
    {
        SetIsEnabled(false);
    }
    
    private Vector2 GetStartLocation(ZGDfiMenuScreenRootController.MenuItemState menuItemState)
    {
        Vector2 resultLocation = Vector2.zero;
        switch (menuItemState)
        {
        case ZGDfiMenuScreenRootController.MenuItemState.StateActive:
            resultLocation = this.posPassive;
            break;
        case ZGDfiMenuScreenRootController.MenuItemState.StatePassive:
            resultLocation = this.posActive;
            break;
        }
        
        return resultLocation;
    }
    
    private Vector2 GetOffset(ZGDfiMenuScreenRootController.MenuItemState menuItemState)
    {
        Vector2 resultOffset = Vector2.zero;
        switch (menuItemState)
        {
        case ZGDfiMenuScreenRootController.MenuItemState.StateActive:
            resultOffset = this.posActive - this.posPassive;
            break;
        case ZGDfiMenuScreenRootController.MenuItemState.StatePassive:
            resultOffset = this.posPassive - this.posActive;
            break;
        }
        
        return resultOffset;
    }
    
    private Vector2 GetUnitVector(Vector2 vector)
    {
        return new Vector2(GetSign(vector.x), GetSign(vector.y));
    }
    
    private float GetSign(float value)
    {
        float result = 0.0f;
        if (value > 0.0f)
        {
            result = 1.0f;
        }
        else if (value == 0.0f)
        {
            result = 0.0f;
        }
        else if (value < 0.0f)
        {
            result = -1.0f;
        }
        
        return result;
    }
    
    private bool MoveItem()
    {
        bool result = true;
        
        // Movement continues while both axes stay within their offset distance from the start.
        // Once either axis overshoots, both are snapped to start plus offset and false ends the
        // move. With offset (300, -50) and velocity 100, y passes 50 after about half a second, so
        // x then jumps from about 50 to 300.
        if (Mathf.Abs(this.transform.localPosition.x - this._startLocation.x) <= Mathf.Abs(this._offset.x))
        {
            if (Mathf.Abs(this.transform.localPosition.y - this._startLocation.y) <= Mathf.Abs(this._offset.y))
            {
                this.transform.localPosition += new Vector3(Time.deltaTime * this._velocityVector.x, Time.deltaTime * this._velocityVector.y, 0.0f);
            }
            else
            {
                this.transform.localPosition = new Vector3(this._startLocation.x + this._offset.x, this._startLocation.y + this._offset.y, this.transform.localPosition.z);
                result = false;
            }
        }
        else
        {
            this.transform.localPosition = new Vector3(this._startLocation.x + this._offset.x, this._startLocation.y + this._offset.y, this.transform.localPosition.z);
            result = false;
        }
        
        return result;
    }
    
    private void SetIsEnabled(bool isEnabled)
    {
        Transform menu = transform.Find("btn_submenu");
        if (menu != null)
        {
            menu.collider.enabled = isEnabled;
            ZGDfiMenuScreenRootBtn menuBtn = menu.GetComponent<ZGDfiMenuScreenRootBtn>();
            menuBtn.isLocked = !isEnabled;
        }
    }
    
    private void SetupLocalPos(string actionName)
    {
        if (!string.IsNullOrEmpty(actionName))
        {
            // The child's values replace this component's fields and remain after the move; an
            // empty name or a missing child keeps the current values.
            Transform actionMenu = this.transform.Find(string.Format("actions/{0}", actionName));
            if (actionMenu != null)
            {
                ZGDfiMenuMoveAction action = actionMenu.GetComponent<ZGDfiMenuMoveAction>();
                this.posActive = action.posActive;
                this.posPassive = action.posPassive;
                this.velocity = action.velocity;
            }
        }
    }
}
