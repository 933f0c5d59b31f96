using System.Collections.Generic;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Potato;
using UnityEngine;

/// <summary>
/// Keeps a stack of delay and duration pairs. The public fields always mirror the top of the stack.
/// </summary>
class ZGDfiAnimatedWidget : MonoBehaviour
{
    protected class AnimationItem
    {
        public float delay;
        public float duration;

        public AnimationItem(float delay, float duration)
        {
            this.duration = duration;
            this.delay = delay;
        }
    }

    public float duration; // To be used by the Editor
    public float delay;

    readonly Stack<AnimationItem> _animationItems = new Stack<AnimationItem>();
    protected Stack<AnimationItem> animationItems
    {
        get { return _animationItems; }
    }

    #region Unity

    public void Awake()
    {
        // The values set in the Inspector become the bottom entry of the stack.
        this.Push(delay, duration);
    }

    /// <summary>
    /// Starts this instance.
    ///
    /// Note: Intentionally left as a Unity cycle, because the method
    /// is private in the derived class, and we can not use PostionMenuAwakeJob<T>(), which calls
    /// the Unity cycle directly.
    /// </summary>
    public void Start()
    {
        this.DoStart();
    }

    public void OnDestroy()
    {
        this.DoOnDestroy();
    }

    #endregion

    public void Push(float delay, float duration)
    {
        _animationItems.Push(new AnimationItem(delay, duration));

        this.delay = delay;
        this.duration = duration;
    }

    /// <summary>
    /// Restores the previous values. Popping the bottom entry leaves the stack empty, and the Peek
    /// that follows then throws.
    /// </summary>
    public void Pop()
    {
        _animationItems.Pop();
        var item = _animationItems.Peek();

        this.delay = item.delay;
        this.duration = item.duration;
    }

    #region Template Method Design Pattern

    protected virtual void DoStart() { }
    protected virtual void DoOnDestroy() { }

    #endregion
}
