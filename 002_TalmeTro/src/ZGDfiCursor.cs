/*
 * Moves one cursor sprite between grid cells for gamepad navigation. The focused cell is the top
 * of _focusStack, whose base entry is the null pushed in Awake. SetFocus replaces that top, while
 * PushFocus and PopFocus nest and restore focus around it. Each change of focus reparents the
 * cursor under the new cell, places it at the cell's cursorPos plus a per-cursor offset and copies
 * the cell's layer. Move asks ZGDfiCursorMoveRuleController for the next cell, and Press forwards
 * OnSelect and OnClick to the focused cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Model;
using JalriNor.Utility;
using UnityEngine;

internal class ZGDfiCursor : MonoBehaviour
{
    /// <summary>
    /// The top entry is the focused cell, or null for no focus; focusedCell peeks it, so the stack
    /// must not become empty.
    /// </summary>
    private readonly Stack<ZGDfiUiGridCellBase> _focusStack = new Stack<ZGDfiUiGridCellBase>();

    private ZGDfiUiGridState _uiGridState;
    private ZGDfiCursorNum _cursorNum = ZGDfiCursorNum.Cursor0;
    private int _id;
    private Vector3 _offset = Vector3.zero;
    
    private UISprite _sptCursor;
    
    private GameObject _goUiRoot;
    private bool _isActive;

    private readonly Dictionary<ZGDfiCursorNum, Data> _cursorData = new Dictionary<ZGDfiCursorNum, Data>();

    public void Awake()
    {
        // From Cursor0 to Cursor3 each cursor sits 5 units higher in y and 0.1 further along z, so
        // cursors sharing a cell are staggered instead of drawn at one point.
        _cursorData.Add(ZGDfiCursorNum.CursorCommon, new Data("spt_icon_cursor1", Vector3.zero));
        _cursorData.Add(ZGDfiCursorNum.Cursor0, new Data("spt_icon_cursor1", new Vector3(0f, 0f, -0.4f)));
        _cursorData.Add(ZGDfiCursorNum.Cursor1, new Data("spt_icon_cursor2", new Vector3(0f, 5f, -0.3f)));
        _cursorData.Add(ZGDfiCursorNum.Cursor2, new Data("spt_icon_cursor3", new Vector3(0f, 10f, -0.2f)));
        _cursorData.Add(ZGDfiCursorNum.Cursor3, new Data("spt_icon_cursor4", new Vector3(0f, 15f, -0.1f)));

        // Needs a child named spt_cursor; without it Find returns null and GetComponent throws
        // here.
        var sptCursorTr = gameObject.transform.Find("spt_cursor");
        _sptCursor = sptCursorTr.GetComponent<UISprite>();

        // The null base entry means no focus and keeps Peek off an empty stack; the cursor stays
        // hidden until SetFocus gives it a cell.
        _focusStack.Push(null);
        gameObject.SetActive(false);
    }

    public ZGDfiCursorNum cursorNum
    {
        get { return _cursorNum; }
    }

    public ZGDfiUiGridCellBase focusedCell
    {
        get { return _focusStack.Peek(); }
    }

    public bool isActive
    {
        get { return _isActive; }
        // Acts only while the cursor hangs under a cell: false hides and detaches it, either value
        // sets the sprite scale, and true does not reactivate the object, which is left to
        // SetFocus.
        set
        {
            _isActive = value;

            if (transform.parent != null)
            {
                if (_isActive == false)
                {
                    gameObject.SetActive( _isActive );
                    gameObject.transform.parent = null;
                }

                ChangeSptCursorLocalScale(_isActive);
            }   
        }
    }

    public int id
    {
        get { return _id; }
    }

    /// <summary>
    /// Relies on Awake having filled _cursorData and found _sptCursor; a cursor number outside the
    /// five entries throws KeyNotFoundException.
    /// </summary>
    public void Init(ZGDfiUiGridState uiGridState, int cursorId, ZGDfiCursorNum cursNum)
    {
        _uiGridState = uiGridState;
        _id = cursorId;
        _cursorNum = cursNum;

        var currentCursorData = _cursorData[_cursorNum];
        _sptCursor.spriteName = currentCursorData.sptName;
        _offset = currentCursorData.offset;
    }

    /// <summary>
    /// Duplicates the current top and lets SetFocus replace the copy, so the earlier focus stays
    /// below: [null, A] becomes [null, A, A], then [null, A, B].
    /// </summary>
    public void PushFocus(ZGDfiUiGridCellBase newFocus)
    {
        _focusStack.Push(focusedCell);
        SetFocus(newFocus);
    }

    /// <summary>
    /// Puts the current focus back on top in place of the one below it, so SetFocus unfocuses it
    /// and replaces it: [null, A, B] goes to [null, A], [null], [null, B] and ends as [null, A].
    /// With only the base entry, Peek runs on an empty stack and throws.
    /// </summary>
    public void PopFocus()
    {
        var oldFocus = _focusStack.Pop();
        var newFocus = _focusStack.Peek();

        _focusStack.Pop();
        _focusStack.Push(oldFocus);

        SetFocus(newFocus);
    }

    public void SetFocus(ZGDfiUiGridCellBase newFocus)
    {
        if (focusedCell != null)
        {
            focusedCell.FocusChange(false);
            ChangeSptCursorLocalScale(true);
        }

        // Null to a cell activates the cursor; a cell to null hides and detaches it; two nulls
        // only replace the top entry.
        if (focusedCell == null &&
            newFocus != null)
        {
            ChangeCursorState(true);
            ChangeSptCursorLocalScale(true);
        }
        else if (focusedCell != null &&
                 newFocus == null)
        {
            ChangeCursorState(false);
            transform.parent = null;
            ChangeSptCursorLocalScale(false);
        }

        // Only the top entry changes, so nested focus levels below it survive.
        _focusStack.Pop();
        _focusStack.Push(newFocus);

        if (focusedCell != null)
        {
            focusedCell.FocusChange(true);
            gameObject.transform.parent = focusedCell.transform;
            ChangeSptCursorLocalScale(true);
            // Local to the cell, with z at -1 plus the offset: Cursor1 on a cell with cursorPos
            // (10, 20) lands at (10, 25, -1.3).
            var panelPos = new Vector3(focusedCell.cursorPos.x + _offset.x, focusedCell.cursorPos.y + _offset.y, -1 + _offset.z);
            gameObject.transform.localPosition = panelPos;
            gameObject.transform.localScale = Vector3.one;
            ChangeCursorState(true);
            
            ZGDfiMenuTools.SetChildLayerMaskRecursively(gameObject, focusedCell.gameObject.layer);
        }
    }

    private void ChangeCursorState(bool state)
    {
        gameObject.SetActive(state);
        
        // NGUI5.8 UIWidget Depth with control by UIpanel will not take effect with only active
        // For UIwidget without UIPanel, do Active/Inactive will be fine, because the default panel 0 is enable
        // For UIWidget with UIPanel, we need to open for control the effect of UIpanel Enable/Disable
        var uiPanel = gameObject.GetComponent<UIPanel>();
        if(uiPanel != null)
        {
            uiPanel.enabled = true;
        }
    }

    /// <summary>
    /// With no cells the focus is cleared and the cursor hidden; otherwise the default cell is
    /// focused.
    /// </summary>
    public void Setup(HashSet<ZGDfiUiGridCellBase> gamepadCells)
    {
        if (gamepadCells.Count == 0)
        {
            SetFocus(null);
        }
        else
        {
            ZGDfiUiGridCellBase targetCell = GetTargetCell(gamepadCells);
            SetFocus(targetCell);
        }
    }

    private static ZGDfiUiGridCellBase GetTargetCell(HashSet<ZGDfiUiGridCellBase> gamepadCells)
    {
        // The first cell flagged isDefaultSelect wins; with none flagged, First takes whichever
        // cell the HashSet enumerates first, an order the set does not define. Setup's empty check
        // keeps First from throwing.
        ZGDfiUiGridCellBase targetCell = gamepadCells.FirstOrDefault(item =>
        {
            bool isDefaultSelect = true;
            return item.isDefaultSelect == isDefaultSelect;
        });

        if (targetCell == null)
        {
            targetCell = gamepadCells.First();
        }
        return targetCell;
    }

    public void Press()
    {
        // messageSenderIndex holds this cursor's id only while the two messages run, so a Press
        // from another cursor meanwhile is ignored. Needs a focused cell, or SendMessage runs on
        // null and throws.
        if (_uiGridState.messageSenderIndex == ZGDfiUiGridManager.playerIndexNone)
        {
            _uiGridState.messageSenderIndex = id;

            focusedCell.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            focusedCell.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            UICamera.selectedObject = null;

            _uiGridState.messageSenderIndex = ZGDfiUiGridManager.playerIndexNone;
        }
    }

    public void Move(ZDirQuad dir, 
        HashSet<ZGDfiUiGridCellBase> gamepadCells, 
        Dictionary<ZDirQuad, Func<Vector2, bool>> moveRestrictions)
    {
        DoMove(dir, gamepadCells, moveRestrictions);
    }

    /// <summary>
    /// Sets the flag only, without the hiding and sprite scaling the isActive setter does.
    /// </summary>
    public void Activate()
    {
        _isActive = true;
    }

    public void Deactivate()
    {
        _isActive = false;
    }

    private void DoMove(ZDirQuad dirQuad,
        IEnumerable<ZGDfiUiGridCellBase> gamepadCells,
        Dictionary<ZDirQuad, Func<Vector2, bool>> moveRestrictions)
    {
        // Needs a focused cell, since GetNextCell reads its position; a null result keeps the
        // current focus.
        ZGDfiUiGridCellBase nextCell = ZGDfiCursorMoveRuleController.GetNextCell(focusedCell, dirQuad, gamepadCells, moveRestrictions);

        if (nextCell != null)
        {
            SetFocus(nextCell);
        }
    }

    private void ChangeSptCursorLocalScale(bool isSptActive)
    {
        if(_sptCursor != null)
        {
            // Hides the sprite by scaling it to zero instead of deactivating the object.
            _sptCursor.transform.localScale = isSptActive ? new Vector3(90f, 90f, 1f) : Vector3.zero;
        }
    }

    private class Data
    {
        private readonly string _sptName = string.Empty;
        private readonly Vector3 _offset = Vector3.zero;

        public Data(string sptName, Vector3 offset)
        {
            _sptName = sptName;
            _offset = offset;
        }

        public string sptName
        {
            get { return _sptName; }
        }

        public Vector3 offset
        {
            get { return _offset; }
        }
    }
}
