/*
 * Base for parts that live for the whole character-management flow. The master sets owner and
 * calls Begin, End or Cancel, each of which updates isBegun before running its matching
 * overridable hook. Awake likewise forwards to DoAwake.
 */
using UnityEngine;

using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Potato;

abstract class ZGDfiCharacterManageMasterModule : MonoBehaviour
{
    [SerializeField] ZGDfiCharacterManageMaster _owner;
    [SerializeField] bool _isBegun;

    #region Unity

    protected virtual void Awake()
    {
        this.DoAwake();
    }

    #endregion

    public ZGDfiCharacterManageMaster owner
    {
        get { return _owner; }
        set { _owner = value; }
    }

    public bool isBegun
    {
        get { return _isBegun; }
        protected set { _isBegun = value; }
    }

    #region ZGDfiCharacterManageMasterModule

    /// <summary>
    /// Only Begin is virtual. End and Cancel always set the flag first.
    /// </summary>
    public virtual void Begin()
    {
        this.isBegun = true;
        this.DoBegin();
    }

    public void End()
    {
        this.isBegun = false;
        this.DoEnd();
    }

    public void Cancel()
    {
        this.isBegun = false;
        this.DoCancel();
    }

    protected virtual void DoAwake() { }
    protected virtual void DoBegin() { }
    protected virtual void DoEnd() { }
    protected virtual void DoCancel() { }

    #endregion
}
