/*
 * Adds an Inspector button that browses the live scene through DHUD menus: root GameObjects, their
 * children and MonoBehaviours, with switches and number fields that change active state, enabled
 * state, shaders and position. Each Inspector subclass fills a freshly created menu in DoBegin,
 * and Begin registers and pushes that menu. When the controller pops it back through the menu
 * delegate, End removes and destroys the menu. List inspectors open further inspectors from their
 * buttons, so drilling down stacks menus and popping walks back up.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Model.View;
using JalriNor;
using JalriNor.UnityAux.View.Style;
using JalriNor.UnityAux;
using JalriNor.UnityAux.View;
using System;
using System.Collections;
using JalriNor.Model;
using JalriNor.DotNetAux;

internal class ZGDfiDhudModuleInspector : ZGDfiDhudModule
{
    protected override void DoSetup()
    {
        dhudController.AddButton("Inspector", ShowRootInspector, null);
    }

    /// <summary>
    /// Only objects without a parent are listed, sorted by name with String.Compare; the list
    /// inspector then opens children level by level.
    /// </summary>
    void ShowRootInspector(object context)
    {
        List<GameObject> rootGoList = new List<GameObject>();
        UnityEngine.Object[] allGoList = GameObject.FindSceneObjectsOfType(typeof(GameObject));
        foreach (UnityEngine.Object obj in allGoList)
        {
            var go = (GameObject)obj;
            if (go.transform.parent == null)
            {
                rootGoList.Add(go);
            }
        }
        rootGoList.Sort((xOne, xTwo) => String.Compare(xOne.name, xTwo.name));
        var inspector = new InspectorGoList(dhudController, rootGoList, "GO:root");
        inspector.Begin();
    }

    private abstract class Inspector : ZGDfiDhudMenu.IDelegate
    {
        public Inspector(ZGDfiDhudController dhudController)
        {
            this._dhudController = dhudController;
        }

        public bool isBegun { get { return this._isBegun; } }

        /// <summary>
        /// DoBegin runs after the menu exists and before PushMenu, so subclasses add their items
        /// before the menu is shown.
        /// </summary>
        public void Begin()
        {
            this._isBegun = true;

            this._menu = dhudFactory.CreateMenu("inspector_menu", GetMenuPath(), true, true);
            this._menu.menuDelegate = this;
            dhudController.AddMenuToUi(this._menu);

            DoBegin();

            PushMenu(menu);
        }

        /// <summary>
        /// _menu is cleared after its GameObject is destroyed, so the menu property holds nothing
        /// until the next Begin builds a new menu.
        /// </summary>
        protected void End()
        {
            this._isBegun = false;

            DoEnd();

            dhudController.RemoveMenuFromUi(this._menu);
            UnityEngine.Object.Destroy(this._menu.gameObject);
            this._menu = null;
        }

        protected virtual void DoBegin() {}
        protected virtual void DoEnd() {}

        public ZGDfiDhudMenu menu { get { return this._menu; } }
        protected ZGDfiDhudController dhudController { get { return this._dhudController; } }
        protected ZGDfiDhudFactory dhudFactory { get { return this._dhudController.itemFactory; } }

        protected abstract string GetMenuPath();
        public void PushMenu(ZGDfiDhudMenu newTop) { _dhudController.PushMenu(newTop); }
        /// <summary>
        /// Called through the menu delegate when this inspector's menu is closed; popping first
        /// hides it and reveals the menu below, then End destroys it.
        /// </summary>
        public void PopMenu(ZGDfiDhudMenu curTop) { _dhudController.PopMenu(curTop); End(); }

        private ZGDfiDhudController _dhudController;
        private bool _isBegun;
        private ZGDfiDhudMenu _menu;
    }

    private class InspectorGo : Inspector
    {
        public InspectorGo(ZGDfiDhudController dhudController, GameObject targetGo) : base(dhudController)
        {
            this._targetGo = targetGo;
        }

        protected override void DoBegin()
        {
            // Both switches start from the object's own active flag; the recursive one applies the
            // change to the whole subtree.
            ZGDfiDhudItemSwitch itemActive = dhudFactory.CreateSwitch("Active", SetGoActive, _targetGo.active, null);
            menu.AddItem(itemActive);

            ZGDfiDhudItemSwitch itemActiveRecursively = dhudFactory.CreateSwitch("Recursively active", 
                SetGoRecursivelyActive, _targetGo.active, null);
            menu.AddItem(itemActiveRecursively);

            // The Children and Components buttons appear only when there is something to list,
            // with the count in the title, e.g. Children(3).
            int childrenCount = _targetGo.transform.childCount;
            if (childrenCount > 0)
            {
                string title = string.Format("Children({0})", childrenCount);
                ZGDfiDhudItemButton itemShowChildren = dhudFactory.CreateDefaultButton(title, ShowChildren, null);
                menu.AddItem(itemShowChildren);
            }

            int componentCount = _targetGo.GetComponents<MonoBehaviour>().Length;
            if (componentCount > 0)
            {
                string title = string.Format("Components({0})", componentCount);
                ZGDfiDhudItemButton itemShowComponents = dhudFactory.CreateDefaultButton(title, ShowComponents, null);
                menu.AddItem(itemShowComponents);
            }

            ZGDfiDhudItemSwitch itemShaderOff = dhudFactory.CreateSwitch("Shader off", SetShaderOff, false, null);
            menu.AddItem(itemShaderOff);

            // Each axis can move 3 units either way from the world position read when the menu was
            // built, e.g. x = 10 gives a range of 7 to 13; the range does not follow later moves.
            Vector3 position = _targetGo.transform.position;

            ZGDfiDhudItemNumberFloat itemX = dhudFactory.CreateNumberFloat("X", SetX, position.x, position.x - 3, position.x + 3, null);
            menu.AddItem(itemX);

            ZGDfiDhudItemNumberFloat itemY = dhudFactory.CreateNumberFloat("Y", SetY, position.y, position.y - 3, position.y + 3, null);
            menu.AddItem(itemY);

            ZGDfiDhudItemNumberFloat itemZ = dhudFactory.CreateNumberFloat("Z", SetZ, position.z, position.z - 3, position.z + 3, null);
            menu.AddItem(itemZ);
        }

        /// <summary>
        /// The object's name path with "/" separators serves as this menu's path and as the prefix
        /// for the child and component list paths.
        /// </summary>
        protected override string GetMenuPath() { return this._targetGo.GetNamePath("/"); }

        private void SetGoActive(bool newValue, object context) { this._targetGo.active = newValue; }
        private void SetGoRecursivelyActive(bool newValue, object context) { this._targetGo.SetActiveRecursively(newValue); }

        private void ShowChildren(object context)
        {
            List<GameObject> childGoList = new List<GameObject>();
            // Children are collected by enumerating the transform, then sorted by name and opened
            // as a list whose path ends in :children.
            foreach (Transform childTransform in _targetGo.transform) { childGoList.Add(childTransform.gameObject); }
            childGoList.Sort((xOne, xTwo) => String.Compare(xOne.name, xTwo.name));
            var inspector = new InspectorGoList(dhudController, childGoList, GetMenuPath() + ":children");
            inspector.Begin();
        }

        private void ShowComponents(object context)
        {
            MonoBehaviour[] monos = _targetGo.GetComponents<MonoBehaviour>();
            var inspector = new InspectorComponentList(dhudController, monos, GetMenuPath() + ":components");
            inspector.Begin();
        }

        /// <summary>
        /// Turning it on gives every renderer in the object and its children the Custom/Unlit
        /// shader and keeps each previous shader per renderer; turning it off writes those back and
        /// empties the map. Entries whose renderer was destroyed compare equal to null and are
        /// skipped.
        /// </summary>
        private void SetShaderOff(bool newValue, object context)
        {
            if (newValue)
            {
                UnityEngine.Object[] renderers = _targetGo.GetComponentsInChildren<Renderer>();
                var shaderOut = Shader.Find("Custom/Unlit");
                foreach (Renderer renderer in renderers)
                {
                    _originalShaders[renderer] = renderer.material.shader;
                    renderer.material.shader = shaderOut;
                }
            }
            else
            {
                foreach (var p in _originalShaders)
                {
                    if (p.Key != null)
                    {
                        p.Key.material.shader = p.Value;
                    }
                }
                _originalShaders.Clear();
            }
        }

        private void SetX(float newValue, object context) { this._targetGo.transform.SetPositionX(newValue); }
        private void SetY(float newValue, object context) { this._targetGo.transform.SetPositionY(newValue); }
        private void SetZ(float newValue, object context) { this._targetGo.transform.SetPositionZ(newValue); }

        private GameObject _targetGo;

        private Dictionary<Renderer, Shader> _originalShaders = new Dictionary<Renderer, Shader>();
    }

    /// <summary>
    /// Shows one button per object, passing the object as the button context so the shared handler
    /// knows which one was pressed.
    /// </summary>
    private class InspectorGoList : Inspector
    {
        public InspectorGoList(ZGDfiDhudController dhudController, IEnumerable<GameObject> targetGoList, string menuPath) 
            : base(dhudController)
        {
            this._targetGoList = targetGoList;
            this._menuPath = menuPath;
        }

        protected override void DoBegin()
        {
            foreach (GameObject go in _targetGoList)
            {
                var item = dhudFactory.CreateDefaultButton(go.name, ShowInspectorForGo, go);
                menu.AddItem(item);
            }
        }

        protected override string GetMenuPath() { return this._menuPath; }

        /// <summary>
        /// Caches one InspectorGo per object, so reopening the same object reuses that inspector
        /// and its recorded shaders, while Begin still builds a new menu.
        /// </summary>
        private void ShowInspectorForGo(object context)
        {
            GameObject go = (GameObject) context;
            Inspector inspector = null;
            _dictGoInspectors.TryGetValue(go, out inspector);
            if (inspector == null)
            {
                inspector = new InspectorGo(dhudController, go);
                _dictGoInspectors[go] = inspector;
            }
            inspector.Begin();
        }

        private IEnumerable<GameObject> _targetGoList;
        private string _menuPath;

        private Dictionary<GameObject, Inspector> _dictGoInspectors = new Dictionary<GameObject, Inspector>();
    }
    
    private class InspectorComponent : Inspector
    {
        public InspectorComponent(ZGDfiDhudController dhudController, MonoBehaviour targetComponent) : base(dhudController)
        {
            this._targetComponent = targetComponent;
        }

        protected override void DoBegin()
        {
            ZGDfiDhudItemSwitch itemEnabled = dhudFactory.CreateSwitch("Enabled", SetEnabled, _targetComponent.enabled, null);
            menu.AddItem(itemEnabled);
        }

        /// <summary>
        /// Joins the owner's name path and the component's type name after a colon.
        /// </summary>
        protected override string GetMenuPath() { return this._targetComponent.GetNamePath() + ":" + _targetComponent.GetType().Name; }

        private void SetEnabled(bool newValue, object context) { this._targetComponent.enabled = newValue; }

        private MonoBehaviour _targetComponent;
    }

    private class InspectorComponentList : Inspector
    {
        public InspectorComponentList(ZGDfiDhudController dhudController, IEnumerable<MonoBehaviour> targetComponents, 
            string menuPath) : base(dhudController)
        {
            this._targetComponents = targetComponents;
            this._menuPath = menuPath;
        }

        protected override void DoBegin()
        {
            foreach (MonoBehaviour component in _targetComponents)
            {
                var item = dhudFactory.CreateDefaultButton(component.GetType().Name, ShowInspectorForComponent, component);
                menu.AddItem(item);
            }
        }

        protected override string GetMenuPath() { return this._menuPath; }

        /// <summary>
        /// Unlike the object list, this makes a new component inspector on each press; it keeps no
        /// state beyond its target.
        /// </summary>
        private void ShowInspectorForComponent(object context)
        {
            MonoBehaviour component = (MonoBehaviour) context;
            var inspector = new InspectorComponent(dhudController, component);
            inspector.Begin();
        }

        private IEnumerable<MonoBehaviour> _targetComponents;
        private string _menuPath;
    }
}
