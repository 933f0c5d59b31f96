/*
 * Builds and runs a developer HUD of nested menus: Start creates an item factory, a hidden
 * background, a container for menus and a root menu, then lets each attached ZGDfiDhudModule set
 * itself up against this controller, and finally attaches a password listener. Callers add items
 * by slash-separated paths; the path is split, missing intermediate menus are created on demand
 * under the root, and the item goes into the last menu. Open menus are kept in a stack: PushMenu
 * and PopMenu, called back by menus through their delegate, hide the previous top and show the new
 * one. The background is on while the stack is non-empty, except when OnPasswordEnter has toggled
 * the top menu off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Model.View;
using JalriNor.Libraries.UI;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Const;
using JalriNor.UnityAux.View.Style;
using JalriNor.UnityAux.View;
using JalriNor.DotNetAux;
using JalriNor.UnityAux;
using JalriNor.UnityAux.Asset;
using JalriNor.Model;

internal class ZGDfiDhudController : MonoBehaviour, ZGDfiDhudPasswordListener.IDelegate, ZGDfiDhudMenu.IDelegate
{
    /// <summary>
    /// Separator for menu and item paths; the root menu's path is this character alone, and every
    /// created submenu path is built by prefixing each segment with it.
    /// </summary>
    private const char _pathDelimiter = '/';

    public string fontName = "courier_new_32";
    
    public ZGDfiDhudController() {}

    void Start()
    {
        // The as-cast yields null when no UIFont asset with this name loads, and the factory is
        // then given null.
        var font = Resources.Load(fontName, typeof(UIFont)) as UIFont;
        int layer = gameObject.layer;
        _itemFactory = new ZGDfiDhudFactoryMobile(font, layer);
        _background = _itemFactory.CreateDhudBackground();
        // Assigning transform.parent keeps the world pose, so the factory's position, rotation and
        // scale are saved first and written back afterwards as local values relative to this
        // controller.
        Vector3 bgLocalPos = _background.transform.localPosition;
        Quaternion bgRot = _background.transform.rotation;
        Vector3 bgScale = _background.transform.localScale;
        _background.transform.parent = transform;
        _background.transform.localPosition = bgLocalPos;
        _background.transform.localRotation = bgRot;
        _background.transform.localScale = bgScale;
        // The background starts hidden; SetBackgroundVisible turns it on when the first menu is
        // pushed.
        _background.gameObject.SetActiveRecursively(false);

        // Container for the menu objects; AddMenuToUi parents menus here and RemoveMenuFromUi
        // detaches them.
        this._goMenus = new GameObject("menus");
        _goMenus.SetLayerRecursively(layer);
        this._goMenus.transform.parent = transform;
        this._goMenus.transform.LocalReset();

        string rootPath = _pathDelimiter.ToString();
        // The root is created before the modules run, because every Add* call walks the hierarchy
        // starting from _menuRoot.
        _menuRoot = _itemFactory.CreateMenu("root", rootPath, true, false);
        _menuRoot.menuDelegate = this;
        AddMenuToUi(_menuRoot);

        // Button to close menu.
        var btnHideDhud = _itemFactory.CreateDefaultButton("Hide DHUD", null, null);
        _menuRoot.SetupButtonBack(btnHideDhud);

        // Initialize modules.
        var dfiController = JalriNor.Skeleton.ZScriptController<ZGDfiGpController>.Find();
        var exceptionPairList = new List<ZPair<string, Exception>>();
        var modules = gameObject.GetComponents<ZGDfiDhudModule>();
        foreach (var module in modules)
        {
            try { module.Setup(this, dfiController); }
            catch (Exception ex) { exceptionPairList.Add(new ZPair<string, Exception>(module.GetType().Name, ex)); }
        }
        ExceptionAux.TryAssertExceptions(exceptionPairList, "Exceptions on DHUD setup:\n\n");

        // The listener is added last, once the root menu exists, because OnPasswordEnter pushes
        // _menuRoot.
        _passwordListener = gameObject.AddComponent<ZGDfiDhudPasswordListener>();
        _passwordListener.listenerDelegate = this;
        _passwordListener.Attach();
    }

    /// <summary>
    /// Detaches the listener and clears its delegate reference; the null check covers destruction
    /// before Start assigned it.
    /// </summary>
    void OnDestroy()
    {
        if (_passwordListener != null)
        {
            _passwordListener.Detach();
            _passwordListener.listenerDelegate = null;
            _passwordListener = null;
        }
    }

    /// <summary>
    /// True once Start has built the root menu; the log module checks it before adding items
    /// outside setup.
    /// </summary>
    public bool isDhudMenuExist { get { return this._menuRoot != null; } }

    public ZGDfiDhudFactory itemFactory { get { return this._itemFactory; } }

    /// <summary>
    /// Creates every menu along the path without adding an item, e.g. "Log/Streams" ensures /Log
    /// and /Log/Streams exist; empty segments from doubled or edge slashes are dropped.
    /// </summary>
    public void AddMenu(string path)
    {
        IEnumerable<string> pathParts = null;
        SplitMenuPath(path, out pathParts);
        SetupMenuHierarchy(pathParts);
    }

    /// <summary>
    /// The last path segment names a radio group, which is itself a menu: a button of the same name
    /// in the parent menu opens it, and it is parented under the menus container like any other
    /// submenu. The factory receives the parent's menuPath.
    /// </summary>
    public ZGDfiDhudRadioGroup AddRadioGroup(string path, System.Action<int?, object> action, object context, 
        int? selectedIndex, params string[] variants)
    {
        IEnumerable<string> pathParts = null;
        string itemPart = null;
        SplitItemPath(path, out pathParts, out itemPart);

        ZGDfiDhudMenu menu = null;
        SetupMenuHierarchy(pathParts, out menu);

        var radioGroup = _itemFactory.CreateRadioGroup(itemPart, menu.menuPath, action, context, selectedIndex, variants);
        radioGroup.menuDelegate = this;

        var btn = _itemFactory.CreateDefaultButton(itemPart, null, null);
        menu.AddSubmenu(btn, radioGroup);

        AddMenuToUi(radioGroup);

        return radioGroup;
    }

    public void AddLabel(string path)
    {
        ZGDfiDhudMenu menu = null;
        string itemPart = null;
        SetupMenuHierarchy(path, out menu, out itemPart);

        ZGDfiDhudItemLabel labelItem = _itemFactory.CreateLabel(itemPart);
        menu.AddItem(labelItem);
    }

    /// <summary>
    /// As in the other Add* item methods, the last segment becomes the title and the segments
    /// before it are menus created as needed, e.g. "Time/Show state" puts a Show state button in
    /// menu Time under the root.
    /// </summary>
    public ZGDfiDhudItemButton AddButton(string path, Action<object> action, object context)
    {
        ZGDfiDhudMenu menu = null;
        string itemPart = null;
        SetupMenuHierarchy(path, out menu, out itemPart);

        ZGDfiDhudItemButton btnItem = _itemFactory.CreateDefaultButton(itemPart, action, context);
        menu.AddItem(btnItem);

        return btnItem;
    }

    public ZGDfiDhudItemSwitch AddSwitch(string path, Action<bool, object> action, bool isEnabled, object context)
    {
        IEnumerable<string> pathParts = null;
        string itemPart = null;
        SplitItemPath(path, out pathParts, out itemPart);

        ZGDfiDhudMenu menu = null;
        string switchTitle = null;
        SetupMenuHierarchy(path, out menu, out switchTitle);

        ZGDfiDhudItemSwitch swtch = _itemFactory.CreateSwitch(switchTitle, action, isEnabled, context);
        menu.AddItem(swtch);
        
        return swtch;
    }

    public ZGDfiDhudItemNumberFloat AddNumberFloat(string path, 
        Action<float, object> action, float curValue, float minValue, float maxValue, object context)
    {
        IEnumerable<string> pathParts = null;
        string itemPart = null;
        SplitItemPath(path, out pathParts, out itemPart);

        ZGDfiDhudMenu menu = null;
        string numberTitle = null;
        SetupMenuHierarchy(path, out menu, out numberTitle);

        ZGDfiDhudItemNumberFloat btnNumber = _itemFactory.CreateNumberFloat(numberTitle, action, curValue, 
            minValue, maxValue, context);
        menu.AddItem(btnNumber);

        return btnNumber;
    }

    public ZGDfiDhudItemNumberInt AddNumberInt(string path, 
        Action<int, object> action, int curValue, int minValue, int maxValue, object context)
    {
        IEnumerable<string> pathParts = null;
        string itemPart = null;
        SplitItemPath(path, out pathParts, out itemPart);

        ZGDfiDhudMenu menu = null;
        string numberTitle = null;
        SetupMenuHierarchy(path, out menu, out numberTitle);

        ZGDfiDhudItemNumberInt btnNumber = _itemFactory.CreateNumberInt(numberTitle, action, curValue, 
            minValue, maxValue, context);
        menu.AddItem(btnNumber);

        return btnNumber;
    }

    /// <summary>
    /// eventUpdate is passed by ref to the factory, which can therefore change the caller's
    /// delegate variable itself.
    /// </summary>
    public ZGDfiDhudItemTrackInt AddTrackInt(string path, 
        ref Action<int> eventUpdate, int curValue)
    {
        IEnumerable<string> pathParts = null;
        string itemPart = null;
        SplitItemPath(path, out pathParts, out itemPart);

        ZGDfiDhudMenu menu = null;
        string trackTitle = null;
        SetupMenuHierarchy(path, out menu, out trackTitle);

        ZGDfiDhudItemTrackInt itemTrack = _itemFactory.CreateTrackInt(trackTitle, ref eventUpdate, curValue);
        menu.AddItem(itemTrack);

        return itemTrack;
    }

    public ZGDfiDhudItemTrackFloat AddTrackFloat(string path, 
        ref Action<float> eventUpdate, float curValue)
    {
        ZGDfiDhudMenu menu = null;
        string trackTitle = null;
        SetupMenuHierarchy(path, out menu, out trackTitle);

        ZGDfiDhudItemTrackFloat itemTrack = _itemFactory.CreateTrackFloat(trackTitle, ref eventUpdate, curValue);
        menu.AddItem(itemTrack);

        return itemTrack;
    }

    /// <summary>
    /// Parents the menu under the shared container; RemoveMenuFromUi only undoes the parenting and
    /// leaves destroying the object to the caller, as the inspector's End does.
    /// </summary>
    public void AddMenuToUi(ZGDfiDhudMenu menu)
    {
        menu.transform.parent = _goMenus.transform;
        menu.transform.LocalReset();
    }

    public void RemoveMenuFromUi(ZGDfiDhudMenu menu)
    {
        menu.transform.parent = null;
    }

    private void SetupMenuHierarchy(IEnumerable<string> pathParts)
    {
        ZGDfiDhudMenu lastMenu = null;
        SetupMenuHierarchy(pathParts, out lastMenu);
    }

    private void SetupMenuHierarchy(string fullPath, out ZGDfiDhudMenu lastMenu, out string itemPart)
    {
        IEnumerable<string> pathParts = null;
        SplitItemPath(fullPath, out pathParts, out itemPart);

        SetupMenuHierarchy(pathParts, out lastMenu);
    }

    /// <summary>
    /// Walks from the root one segment at a time, reusing a submenu found by that name or else
    /// creating a menu plus a same-named button that opens it. For parts [Log, Streams] the builder
    /// yields "/Log" then "/Log/Streams"; with no parts the result is the root itself.
    /// </summary>
    private void SetupMenuHierarchy(IEnumerable<string> pathParts, out ZGDfiDhudMenu lastMenu)
    {
        ZGDfiDhudMenu menu = _menuRoot;
        var menuPathBuilder = new StringBuilder(string.Empty, 128);
        foreach (string currentPathPart in pathParts)
        {
            menuPathBuilder.Append(_pathDelimiter.ToString());
            menuPathBuilder.Append(currentPathPart);
            if (menu.HasSubmenu(currentPathPart)) { menu = menu.GetSubmenu(currentPathPart); }
            else
            {
                var newMenu = _itemFactory.CreateMenu(currentPathPart, menuPathBuilder.ToString(), true, true);
                newMenu.menuDelegate = this;
                var btn = _itemFactory.CreateDefaultButton(currentPathPart, null, null);
                menu.AddSubmenu(btn, newMenu);
                AddMenuToUi(newMenu);
                menu = newMenu;
            }
        }

        lastMenu = menu;
    }

    private void SplitMenuPath(string path, out IEnumerable<string> menuPathParts)
    {
        char[] delimiters = {_pathDelimiter};
        var pathParts = path.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
        menuPathParts = pathParts;
    }

    /// <summary>
    /// Needs at least one non-empty segment: for "" or "/" the list is empty and RemoveAt(-1)
    /// throws. For "Log/Streams/net" the menu parts are [Log, Streams] and the item is net; a
    /// single segment like "Inspector" leaves no menu parts, so the item lands in the root.
    /// </summary>
    private void SplitItemPath(string path, out IEnumerable<string> menuPathParts, out string itemPart)
    {
        char[] delimiters = {_pathDelimiter};
        var allParts = path.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
        var pathParts = allParts.ToList();
        pathParts.RemoveAt(pathParts.Count - 1);
        menuPathParts = pathParts;
        itemPart = allParts.Last();
    }

    private void SetBackgroundVisible(bool isVisible)
    {
        _background.gameObject.SetActiveRecursively(isVisible);
    }

    /// <summary>
    /// Hides the current top, or shows the background when the stack was empty, before showing the
    /// new top, so only one menu is visible at a time.
    /// </summary>
    public void PushMenu(ZGDfiDhudMenu newTop)
    {
        if (_menuStack.Count > 0)
        {
            var curMenu = _menuStack.Peek();
            curMenu.Hide();
        }
        else
        {
            SetBackgroundVisible(true);
        }

        _menuStack.Push(newTop);
        newTop.Show();
    }

    /// <summary>
    /// Pops whatever is on top, so callers pass the menu currently on top; the menu below is shown
    /// again, or the background is hidden once the root has been popped too.
    /// </summary>
    public void PopMenu(ZGDfiDhudMenu curTop)
    {
        _menuStack.Pop();
        curTop.Hide();

        if (_menuStack.Count > 0)
        {
            var newTop = _menuStack.Peek();
            newTop.Show();
        }
        else
        {
            SetBackgroundVisible(false);
        }
    }

    /// <summary>
    /// Password entry opens the root when nothing is stacked; otherwise it hides or re-shows the
    /// top menu and background together, keeping the stack so the same menu reappears next time.
    /// </summary>
    public void OnPasswordEnter()
    {
        if (_menuStack.Count == 0)
        {
            PushMenu(_menuRoot);
        }
        else
        {
            var menu = _menuStack.Peek();
            if (menu.isShown)
            {
                menu.Hide();
                SetBackgroundVisible(false);
            }
            else
            {
                menu.Show();
                SetBackgroundVisible(true);
            }
        }
    }

    /// <summary>
    /// Menus currently open, with the top one visible; empty means the HUD is closed.
    /// </summary>
    private Stack<ZGDfiDhudMenu> _menuStack = new Stack<ZGDfiDhudMenu>();

    private ZGDfiDhudPasswordListener _passwordListener;

    private ZGDfiFilledRect _background;

    private ZGDfiDhudFactory _itemFactory;
    private GameObject _goMenus;
    private ZGDfiDhudMenu _menuRoot;
}
