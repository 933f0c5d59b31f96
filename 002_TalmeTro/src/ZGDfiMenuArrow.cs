/*
 * Base arrow whose Unity callbacks and Push and Pop calls forward to overridable hooks. Push
 * stores a context and marks the arrow active, and Pop marks it inactive. Both change state before
 * calling the hook, so overrides see the new values.
 */
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Potato;
using UnityEngine;

class ZGDfiMenuArrow : MonoBehaviour
{
    object _context;

    #region Unity

    public void Start()
    {
        this.DoStart();
    }

    public void OnDestroy()
    {
        this.DoOnDestroy();
    }

    #endregion

    #region Properties

    protected object context
    {
        get { return _context; }
    }

    bool _isActive;
    public bool isActive
    {
        get { return _isActive; }
        protected set { _isActive = value; }
    }

    #endregion

    public void Push(object context)
    {
        _isActive = true;   // Change first
        _context = context;
        this.DoPush();
    }

    public void Pop()
    {
        // The context from the last Push is kept.
        _isActive = false;  // Change first
        this.DoPop();
    }

    #region Template Method Design Pattern

    protected virtual void DoStart() { }
    protected virtual void DoOnDestroy() { }

    protected virtual void DoPush() { }
    protected virtual void DoPop() { }

    #endregion
}
