/*
 * Abstract builder that assembles HUD menus, radio groups and items as new GameObjects, with NGUI
 * labels, colliders and buttons, and the item components defined beside it. Subclasses supply item
 * and font sizes, text length limits, the background and per-menu layout through AddLayout. Each
 * item creator truncates display text, adds a label via ZUiUtility, adds a trigger collider and
 * UIButton for clickable items, attaches the item component and moves the whole hierarchy onto the
 * HUD layer. Number items combine a slider from AddSlider, a track display subscribed to the
 * item's eventValueChanged, and a button that calls Rebound. Radio groups build one switch per
 * variant and report switch changes back to the group by index.
 */
using System;
using UnityEngine;
using NorroRel;
using JalriNor.UnityAux;

abstract class ZGDfiDhudFactory
{
    #region Fields

    UIFont _uiFont;
    int _unityLayerDhud;

    /// <summary>
    /// Single ellipsis character used as the prefix when menu paths are cut and as the suffix when
    /// item text is cut.
    /// </summary>
    char _cThreeDot = '…';

    #endregion

    #region Constructor

    public ZGDfiDhudFactory(
        UIFont uiFont,
        int unityLayerDhud)
    {
        _uiFont = uiFont;
        _unityLayerDhud = unityLayerDhud;
    }

    #endregion

    #region Properties/Abstract(items related)

    protected abstract Vector2 defaultItemSize
    {
        get;
    }

    protected abstract float defaultFontSize
    {
        get;
    }

    protected abstract float menuPathFontSize
    {
        get;
    }

    #endregion

    #region Properties/Abstract(menus related)

    protected abstract int itemMaxTextLength
    {
        get;
    }

    protected abstract int menuPathMaxLength
    {
        get;
    }

    protected int unityLayerDhud
    {
        get
        {
            return _unityLayerDhud;
        }
    }

    #endregion

    #region Utils (Format, Verify & etc.)

    /// <summary>
    /// Rejects null, empty and whitespace-only names, so " " is invalid while " a " is valid.
    /// </summary>
    public bool IsItemNameValid(string itemName)
    {
        bool result = (itemName != null && itemName != string.Empty && itemName.Trim() != string.Empty);
        return  result;
    }

    public bool IsMenuNameValid(string menuName)
    {
        return IsItemNameValid(menuName);//NOTE: осмысленно переиспользовать
    }

    #endregion

    #region Create

    #region UI Layout

    public abstract ZGDfiFilledRect CreateDhudBackground();
    
    #endregion

    #region Menus and Radiogroups

    /// <summary>
    /// The GameObject is named after the full path. AddLayout runs before the optional title and
    /// back button are set up.
    /// </summary>
    public ZGDfiDhudMenu CreateMenu(
        string menuName,
        string menuPath,
        bool isWithPath,
        bool isWithButtonBack)
    {
        ZGDfiDhudMenu result = null;

        GameObject goMenu = new GameObject(menuPath);
        result = goMenu.AddComponent<ZGDfiDhudMenu>();

        result.menuName = menuName;
        result.menuPath = menuPath;
        
        AddLayout(result);

        if (isWithPath)
        {
            string labelMenuPath = null;
            if (menuPath.Length <= menuPathMaxLength)
            {
                labelMenuPath = menuPath;
            }
            else
            {
                // Keeps the last menuPathMaxLength-1 characters and prepends the ellipsis, so the
                // result is exactly menuPathMaxLength long. With a limit of 10 and a 15-character
                // path, Substring(6, 9) gives the last 9 characters.
                labelMenuPath = _cThreeDot + menuPath.Substring(menuPath.Length - menuPathMaxLength + 1, menuPathMaxLength - 1);
            }

            string labelMenuPathText = string.Empty
                + labelMenuPath;

            ZGDfiDhudItemLabel labelTitle = CreateLabel(
                labelMenuPathText,
                menuPathFontSize);

            result.SetupLabelTitle(labelTitle);
        }

        if (isWithButtonBack)//BackIcon
        {
            // Created without action or context here; the menu receives it through
            // SetupButtonBack.
            ZGDfiDhudItemButton buttonBack = CreateDefaultButton(
                "Back",
                null,
                null);

            result.SetupButtonBack(buttonBack);
        }

        return result;
    }

    /// <summary>
    /// Unlike CreateMenu, always adds a title and a back button, and truncates the path to a fixed
    /// 18 characters rather than menuPathMaxLength.
    /// </summary>
    public ZGDfiDhudRadioGroup CreateRadioGroup(
        string menuName,
        string menuPath,
        Action<int?, object> action,
        object context,
        int? selectedIndex,
        params string[] variants)
    {
        ZGDfiDhudRadioGroup result = null;

        GameObject goMenu = new GameObject(menuPath);
        result = goMenu.AddComponent<ZGDfiDhudRadioGroup>();

        result.context = context;
        result.menuName = menuName;
        result.menuPath = menuPath;
        result.action = action;

        AddLayout(result);

        //********************

        string labelMenuPath = null;
        if (menuPath.Length <= 18)
        {
            labelMenuPath = menuPath;
        }
        else
        {
            // A 25-character path yields its last 17 characters after the ellipsis, 18 in all.
            labelMenuPath = '\u2026' + menuPath.Substring(menuPath.Length - 18 + 1, 17);//18
        }

        string labelMenuPathText = string.Empty
            + labelMenuPath;

        ZGDfiDhudItemLabel labelTitle = CreateLabel(labelMenuPathText, menuPathFontSize);

        result.SetupLabelTitle(labelTitle);

        //********************

        ZGDfiDhudItemButton buttonBack = CreateDefaultButton(
            "Back",
            null,
            null);

        result.SetupButtonBack(buttonBack);

        //********************

        if (variants != null)
        {
            for (int i = 0; i < variants.Length; i++)
            {
                // A null selectedIndex, or one outside the variants' range, leaves every switch
                // unchecked.
                bool isSelected = (selectedIndex != null && selectedIndex.Value == i);
                // Each switch's context is its boxed index i. The shared lambda unboxes it so the
                // group learns which variant changed and its new state.
                ZGDfiDhudItemSwitch currItem =
                    CreateSwitch(
                        variants[i],
                        (bool xVal, object xContext) =>//callbackSwitch
                        {
                            result.OnSwitchStateChange((int)xContext, xVal);
                        },
                        isSelected,
                        i);

                result.AddItem(currItem);
            }
        }

        return result;
    }

    #endregion

    #region Menu items

    /// <summary>Create a label with a default font size.</summary>
    public ZGDfiDhudItemLabel CreateLabel(
        string text)
    {
        return CreateLabel(text, defaultFontSize);
    }

    /// <summary>Create a label with a specified font size.</summary>
    public ZGDfiDhudItemLabel CreateLabel(
        string text,
        float fontSize)
    {
        // The label shows the truncated text, while the GameObject name and itemName keep the full
        // text.
        string textForDisplay = FormatItemTextForDisplay(text);
        
        GameObject go = new GameObject(text);
        UILabel uiLabel = ZUiUtility.CreateLabel(go, textForDisplay, _uiFont, fontSize);
        uiLabel.color = new Color(0.8f, 0.8f, 0.8f);

        ZGDfiDhudItemLabel item = go.AddComponent<ZGDfiDhudItemLabel>();

        item.itemName = text;
        item.width = defaultItemSize.x;
        item.height = defaultItemSize.y;

        go.SetLayerRecursively(_unityLayerDhud);

        return item;
    }

    /// <summary>Create a button with a default font size.</summary>
    public ZGDfiDhudItemButton CreateDefaultButton(
        string text,
        Action<object> action,
        object context)
    {
        string textForDisplay = FormatItemTextForDisplay(text);

        GameObject go = new GameObject(text);
        UILabel uiLabel = ZUiUtility.CreateLabel(go, textForDisplay, _uiFont, defaultFontSize);

        // The hit box is as wide as the rendered label (its relative size times its scale) and one
        // default item high.
        Vector2 colliderSize;
        colliderSize = new Vector2();
        colliderSize.x = uiLabel.relativeSize.x * uiLabel.cachedTransform.localScale.x;
        colliderSize.y = defaultItemSize.y;

        BoxCollider collider = go.AddComponent<BoxCollider>();
        // Centring at half the size puts one corner of the box at the object's origin, so it
        // covers (0,0) to colliderSize.
        collider.center = 0.5f * colliderSize;
        collider.size = colliderSize;
        collider.isTrigger = true;

        UIButton uiButton = go.AddComponent<UIButton>();
        uiButton.defaultColor = Color.white;
        uiButton.enabled = true;

        go.AddComponent<UIButtonScale>();

        ZGDfiDhudItemButton item = go.AddComponent<ZGDfiDhudItemButton>();

        item.action = action;
        item.context = context;
        item.itemName = text;
        item.width = defaultItemSize.x;
        item.height = defaultItemSize.y;

        go.SetLayerRecursively(_unityLayerDhud);

        return item;
    }

    /// <summary>Create a button with a specified font size.</summary>
    public ZGDfiDhudItemButton CreateCenteredButton(
        string text,
        Action<object> action,
        object context,
        float fontSize,
        float width,
        float height,
        float textAngleD)
    {
        // Has a fixed width by height hit box anchored at the origin, with the centre-pivoted
        // label placed at its midpoint.
        string textForDisplay = FormatItemTextForDisplay(text);
        
        GameObject go = new GameObject(text);

        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.center = new Vector2(width / 2, height / 2);
        collider.size = new Vector2(width, height);
        collider.isTrigger = true;

        UILabel uiLabel = ZUiUtility.CreateLabel(go, textForDisplay, _uiFont, fontSize);
        uiLabel.pivot = UIWidget.Pivot.Center;
        uiLabel.transform.localPosition = new Vector2(width / 2, height / 2);
        // Rotates the label about its local z axis; the degree angle is negated and converted to
        // radians.
        uiLabel.transform.RotateAroundLocal(Vector3.forward, -textAngleD * Mathf.Deg2Rad);

        UIButton uiButton = go.AddComponent<UIButton>();
        uiButton.defaultColor = Color.white;
        uiButton.enabled = true;

        go.AddComponent<UIButtonScale>();

        ZGDfiDhudItemButton item = go.AddComponent<ZGDfiDhudItemButton>();

        item.itemName = text;
        item.width = width;
        item.height = height;
        item.action = action;
        item.context = context;

        go.SetLayerRecursively(_unityLayerDhud);

        return item;
    }

    /// <summary>
    /// Builds a label, a 20x20 bordered box and a red fill inset by the border width that is shown
    /// when checked. The box and fill are left-anchored and vertically centred at half the item
    /// height. The label uses the raw text without length truncation.
    /// </summary>
    public ZGDfiDhudItemSwitch CreateSwitch(
        string text,
        Action<bool, object> action,
        bool isChecked,
        object context)
    {
        Vector3 labelOffset = new Vector3(30, 0);
        Vector3 rectSize = new Vector3(20, 20);

        GameObject go = new GameObject(text);

        UILabel uiLabel = ZUiUtility.CreateLabel(go, text, _uiFont, defaultFontSize);
        uiLabel.transform.position = labelOffset;

        GameObject goBox = new GameObject("box");
        goBox.transform.parent = go.transform;
        goBox.transform.localPosition = new Vector2(0, defaultItemSize.y / 2);
        goBox.transform.localScale = rectSize;
        ZGDfiBorderedRect uiBorderedRect = goBox.AddComponent<ZGDfiBorderedRect>();
        uiBorderedRect.borderSize = 3;
        uiBorderedRect.pivot = new Vector2(0, 0.5f);

        GameObject goCheck = new GameObject("check");
        goCheck.transform.parent = go.transform;
        goCheck.transform.localPosition = new Vector2(0, defaultItemSize.y / 2);
        goCheck.transform.localScale = new Vector3(rectSize.x - uiBorderedRect.borderSize, rectSize.y - uiBorderedRect.borderSize);
        ZGDfiFilledRect uiFilledRect = goCheck.AddComponent<ZGDfiFilledRect>();
        uiFilledRect.color = Color.red;
        uiFilledRect.pivot = new Vector2(0, 0.5f);

        Vector2 colliderSize;
        colliderSize = new Vector2();
        // The click area spans the 30-unit label offset plus the label's rendered width, so both
        // the box and the text respond.
        colliderSize.x = uiLabel.relativeSize.x * uiLabel.cachedTransform.localScale.x + labelOffset.x;
        colliderSize.y = defaultItemSize.y;

        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.center = 0.5f * colliderSize;
        collider.size = colliderSize;
        collider.isTrigger = true;

        UIButton uiButton = go.AddComponent<UIButton>();

        ZGDfiDhudItemSwitch item = go.AddComponent<ZGDfiDhudItemSwitch>();

        item.action = action;
        item.context = context;
        item.goCheck = goCheck;
        item.itemName = text;
        item.width = defaultItemSize.x;
        item.height = defaultItemSize.y;
        // Assigned after goCheck so the switch has its check object; before Start this only stores
        // the flag.
        item.isChecked = isChecked;

        go.SetLayerRecursively(_unityLayerDhud);

        return item;
    }

    /// <summary>
    /// Produces a HUD row of a 400x40 slider at x=460, a value track and a "&lt;.&gt;" button that
    /// re-fits the range around the current value.
    /// </summary>
    public ZGDfiDhudItemNumberInt CreateNumberInt(
        string text,
        Action<int, object> action,
        int curValue,
        int minValue,
        int maxValue,
        object context)
    {
        Vector3 uiSliderOffset = new Vector3(460, 0);
        Vector3 returnButtonOffset = new Vector3(400, -8);//-8 for hack

        GameObject go = new GameObject(text);

        UISlider uiSlider = AddSlider(go);
        uiSlider.transform.localPosition = uiSliderOffset;

        ZGDfiDhudItemNumberInt item = go.AddComponent<ZGDfiDhudItemNumberInt>();
        item.context = context;
        item.action = action;
        // The slider must be assigned before SetupValues, which writes the slider position.
        item.uiSlider = uiSlider;

        item.SetupValues(
            curValue,
            minValue,
            maxValue);

        item.itemName = text;
        item.width = uiSlider.fullSize.x;
        item.height = uiSlider.fullSize.y;

        //*****

        ZGDfiDhudItemTrackInt trackInt = CreateTrackInt(
            text,
            ref item.eventValueChanged,
            curValue);

        trackInt.transform.parent = go.transform;
        trackInt.transform.LocalReset();

        //*****

        ZGDfiDhudItemButton buttonReset = CreateCenteredButton(
            "<.>",
            (object x) =>
            {
                item.Rebound();
            },
            null,
            32,//fontSize
            40,//width
            40,//height
            0);

        buttonReset.transform.parent = go.transform;
        buttonReset.transform.localPosition = returnButtonOffset;

        // Applied last so the track and reset button, now parented here, also end up on the HUD
        // layer.
        go.SetLayerRecursively(_unityLayerDhud);

        return item;
    }
    
    /// <summary>
    /// Same assembly as CreateNumberInt, using the float item with its unrounded mapping.
    /// </summary>
    public ZGDfiDhudItemNumberFloat CreateNumberFloat(
        string text,
        Action<float, object> action,
        float curValue,
        float minValue,
        float maxValue,
        object context)
    {
        Vector3 uiSliderOffset = new Vector3(460, 0);
        Vector3 returnButtonOffset = new Vector3(400, -8);//-8 for hack

        GameObject go = new GameObject(text);

        UISlider uiSlider = AddSlider(go);
        uiSlider.transform.localPosition = uiSliderOffset;

        ZGDfiDhudItemNumberFloat item = go.AddComponent<ZGDfiDhudItemNumberFloat>();
        item.context = context;
        item.action = action;
        item.uiSlider = uiSlider;

        item.SetupValues(
            curValue,
            minValue,
            maxValue);

        item.itemName = text;
        item.width = uiSlider.fullSize.x;
        item.height = uiSlider.fullSize.y;

        //*****

        ZGDfiDhudItemTrackFloat trackInt = CreateTrackFloat(
            text,
            ref item.eventValueChanged,
            curValue);

        trackInt.transform.parent = go.transform;
        trackInt.transform.LocalReset();

        //*****

        ZGDfiDhudItemButton buttonReset = CreateCenteredButton(
            "<.>",
            (object x) =>
            {
                item.Rebound();
            },
            null,
            32,//fontSize
            40,//width
            40,//height
            0);

        buttonReset.transform.parent = go.transform;
        buttonReset.transform.localPosition = returnButtonOffset;

        go.SetLayerRecursively(_unityLayerDhud);
        
        return item;
    }


    public ZGDfiDhudItemTrackInt CreateTrackInt(string text, ref Action<int> eventUpdate, int curValue)
    {
        GameObject go = new GameObject(text);

        UILabel uiLabel = ZUiUtility.CreateLabel(go, string.Empty, _uiFont, defaultFontSize);

        ZGDfiDhudItemTrackInt item = go.AddComponent<ZGDfiDhudItemTrackInt>();
        item.uiLabel = uiLabel;
        item.text = text;
        item.value = curValue;
        item.width = defaultItemSize.x;
        item.height = defaultItemSize.y;

        // Subscribes through the caller's delegate field, so the track updates whenever the number
        // item's value changes.
        eventUpdate += item.OnValueChanged;

        go.SetLayerRecursively(_unityLayerDhud);

        return item;
    }

    public ZGDfiDhudItemTrackFloat CreateTrackFloat(string text, ref Action<float> eventUpdate, float curValue)
    {
        GameObject go = new GameObject(text);

        UILabel uiLabel = ZUiUtility.CreateLabel(go, string.Empty, _uiFont, defaultFontSize);

        ZGDfiDhudItemTrackFloat item = go.AddComponent<ZGDfiDhudItemTrackFloat>();
        item.uiLabel = uiLabel;
        item.text = text;
        item.value = curValue;
        item.width = defaultItemSize.x;
        item.height = defaultItemSize.y;

        eventUpdate += item.OnValueChanged;

        go.SetLayerRecursively(_unityLayerDhud);

        return item;
    } 

    #endregion

    #endregion

    #region Utilits

    /// <summary>
    /// Loads a Resources asset of the given type; the as-cast yields null when nothing matches.
    /// </summary>
    static TType GetObject<TType>(string name) where TType : class
    {
        TType result = Resources.Load(name, typeof(TType)) as TType;
        return result;
    }

    abstract protected void AddLayout(ZGDfiDhudMenu menu);

    /// <summary>
    /// Builds a slider hierarchy under parent: a white 20x40 thumb drawn one unit in front, a
    /// yellow bordered background and a blue filled foreground, both 400x40 and anchored at their
    /// corner.
    /// </summary>
    private UISlider AddSlider(GameObject parent)
    {
        Vector3 foregroungSize = new Vector3(400, 40, 1);
        Vector3 thumbSize = new Vector3(20, 40, 0);
        Vector3 offsetPivot = new Vector3(0.5f, 0, 0);

        GameObject goSlider = new GameObject("slider");
        goSlider.transform.localPosition = Vector3.zero;
        goSlider.transform.parent = parent.transform;
        goSlider.transform.localScale = Vector3.one;
        goSlider.transform.rotation = Quaternion.identity;


        GameObject goThumb = new GameObject("thumb");
        goThumb.transform.parent = goSlider.transform;
        goThumb.transform.localPosition = new Vector3(0, 0, -1);
        ZGDfiFilledRect uiThumb = goThumb.AddComponent<ZGDfiFilledRect>();
        uiThumb.transform.localScale = thumbSize;
        uiThumb.pivot = offsetPivot;
        uiThumb.color = Color.white;

        BoxCollider colliderFore = goThumb.AddComponent<BoxCollider>();
        colliderFore.isTrigger = true;
        // With the thumb's pivot shifted half a unit in x, (0.5,0.5,0)-(0.5,0,0) = (0,0.5,0)
        // aligns the unit box with the drawn thumb before its 20x40 scale.
        colliderFore.center = new Vector3(0.5f, 0.5f, 0) - offsetPivot;


        GameObject goBackground = new GameObject("background");
        goBackground.transform.parent = goSlider.transform;
        goBackground.transform.localScale = foregroungSize;
        goBackground.transform.localPosition = Vector3.zero;
        ZGDfiBorderedRect uiBackgroung = goBackground.AddComponent<ZGDfiBorderedRect>();
        uiBackgroung.borderSize = 2;
        uiBackgroung.color = Color.yellow;
        uiBackgroung.pivot = Vector3.zero;

        
        GameObject goForeground = new GameObject("foreground");
        goForeground.transform.parent = goSlider.transform;
        goForeground.transform.localScale = foregroungSize;
        goForeground.transform.localPosition = Vector3.zero;
        ZGDfiFilledRect uiForeground = goForeground.AddComponent<ZGDfiFilledRect>();
        uiForeground.color = Color.blue;
        uiForeground.pivot = Vector3.zero;

        BoxCollider collider = NGUITools.AddWidgetCollider(goSlider);

        // The root collider is resized to the foreground, 400x40 centred at (200,20), so clicks
        // anywhere on the bar hit it.
        collider.center = Vector3.Scale(goForeground.transform.localScale, new Vector3(0.5f, 0.5f, 0));
        collider.size = goForeground.transform.localScale;

        UISlider uiSlider = goSlider.AddComponent<UISlider>();

        uiSlider.direction = UISlider.Direction.Horizontal;
        uiSlider.thumb = goThumb.transform;
        uiSlider.foreground = goForeground.transform;
        // Slider events go to parent, where the number item component receives OnSliderChange.
        uiSlider.eventReceiver = parent;
        uiSlider.fullSize = goForeground.transform.localScale;

        return uiSlider;
    }
    
    /// <summary>
    /// Text must be non-null. Longer text keeps itemMaxTextLength-1 characters plus the ellipsis:
    /// with a limit of 12, a 20-character text becomes its first 11 characters and the ellipsis.
    /// </summary>
    private string FormatItemTextForDisplay(string text)
    {
        string resultString = null;
        if (text.Length <= itemMaxTextLength)
        {
            resultString = text;
        }
        else
        {
            resultString = text.Substring(0, itemMaxTextLength - 1) + _cThreeDot;//-1 for char 
        }

        return resultString;
    }

    #endregion
}
