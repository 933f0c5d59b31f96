/*
 * Generic button that forwards press and click messages to a delegate on another GameObject,
 * passing its enum button type with each. Start looks up the delegate from goDelegate once and
 * then calls the DoStart hook for subclasses. OnPress and OnClick do nothing while no delegate is
 * set.
 */
using UnityEngine;

internal class ZGDfiAbstractButton<TEnum> : MonoBehaviour
{
    public GameObject goDelegate = null;
    public string buttonTag;
    public TEnum buttonType = default(TEnum);

    private ZGDfiIButtonDelegate<TEnum> _buttonDelegate = null;

    #region mono
    private void Start()
    {
        if (goDelegate != null)
        {
            _buttonDelegate =
                JalriNor.Unity3d.UGameObjectExt.TryGetScriptOfType<ZGDfiIButtonDelegate<TEnum>>(goDelegate);
        }

        DoStart();
    }
    #endregion

    #region properties
    /// <summary>
    /// A delegate set here after Start replaces the one found from goDelegate. One set before Start
    /// is overwritten whenever goDelegate is assigned.
    /// </summary>
    public ZGDfiIButtonDelegate<TEnum> buttonDelegate { get { return _buttonDelegate; } set { _buttonDelegate = value; } }
    #endregion

    #region - delegates -
    protected virtual void DoStart() { }
    #endregion

    #region - touch handling
    private void OnPress(bool isDown)
    {
        if (_buttonDelegate != null)
        {
            _buttonDelegate.OnPress(buttonType, isDown);
        }
    }

    private void OnClick()
    {
        if (_buttonDelegate != null)
        {
            _buttonDelegate.OnClick(buttonType, buttonTag);
        }
    }
    #endregion
}
