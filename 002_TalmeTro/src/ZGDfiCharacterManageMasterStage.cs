using UnityEngine;

using JalriNor;
using JalriNor.DotNet;
using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Potato;

/// <summary>
/// One step of the character-manage flow. The master keeps its stages in a list in the order they
/// were added and moves between neighbouring stages.
/// </summary>
class ZGDfiCharacterManageMasterStage : MonoBehaviour
    , ZGDfiIMenuDelegate
{
    // Visible in Inpsector for debugging
    [SerializeField] ZGDfiCharacterManageMaster _owner;
    [SerializeField] bool _isBegun;

    #region Unity

    public ZGDfiCharacterManageMaster owner
    {
        get { return _owner; }
        set { _owner = value; }
    }

    public bool isBegun
    {
        get { return _isBegun; }
    }

    #region ZGDfiCharacterManageMasterModule

    /// <summary>
    /// Begins the specified dir way.
    /// </summary>
    /// <param name="dirWay">The dir way.</param>
    /// <param name="context">The optional context.</param>
    public void Begin(ZDirWay dirWay, object context = null)
    {
        _isBegun = true;
        this.DoBegin(dirWay, context);
    }

    public void End()
    {
        _isBegun = false;
        this.DoEnd();
    }

    /// <summary>
    /// Returns the job from DoCancel. The base implementation returns null, meaning there is
    /// nothing to wait for.
    /// </summary>
    public ZIJob Cancel()
    {
        _isBegun = false;
        var resultJob = this.DoCancel();
        return resultJob;
    }

    #endregion

    #region ZGDfiMenuDelegate

    /// <summary>
    /// Tries the handle screen way click.
    /// </summary>
    /// <param name="dirWay">The dir way.</param>
    /// <param name="context">The optional context.</param>
    public virtual bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null)
    {
        return false;
    }

    #endregion

    /// <summary>
    /// Does the begin.
    /// </summary>
    /// <param name="dirWay">The dir way.</param>
    /// <param name="context">The optional context.</param>
    protected virtual void DoBegin(ZDirWay dirWay, object context = null)
    {
    }

    protected virtual void DoEnd()
    {
    }

    protected virtual ZIJob DoCancel()
    {
        return null;
    }

    #endregion
}
