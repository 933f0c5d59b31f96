/*
 * Base type for the steps of a match master flow. Begin, End and Cancel set the isBegun flag and
 * then call the virtual hooks DoBegin, DoEnd and DoCancel, which subclasses override. The base
 * hooks do nothing, and DoCancel returns a null job. Stages use their owner reference to switch to
 * the next stage, end the flow or cancel it.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Model;
using TalmeTro;

//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterStage : MonoBehaviour
{
    //----------------------------------------------------------------------
    // FIELDS
    //----------------------------------------------------------------------
    [SerializeField]
    private ZGDfiMatchMaster _owner;
    /// <summary>
    /// Serialized, so Unity keeps the begun state with the component and shows it in the inspector.
    /// </summary>
    [SerializeField]
    private bool _isBegun;

    //----------------------------------------------------------------------
    // SETTER/GETTER
    //----------------------------------------------------------------------
    public ZGDfiMatchMaster owner { get { return _owner; } set { _owner = value; } }
    
    //----------------------------------------------------------------------
    public bool isBegun { get { return _isBegun; } }

    //----------------------------------------------------------------------
    // PROCEDURES
    //----------------------------------------------------------------------
    public void Begin(ZDirWay dirWay)
    {
        // The flag is set before the hook runs, so isBegun reads true during DoBegin.
        _isBegun = true;
        DoBegin(dirWay);
    }

    //----------------------------------------------------------------------
    public void End()
    {
        _isBegun = false;
        DoEnd();
    }

    //----------------------------------------------------------------------
    public JalriNor.ZIJob Cancel()
    {
        // Cancel hands back the job that the subclass returns, which is null when there is nothing
        // to wait for.
        _isBegun = false;
        var res = DoCancel();
        return res;
    }

    //----------------------------------------------------------------------
    public virtual bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null)
    {
        // Returning false tells the caller this stage did not handle the click.
        return false;
    }

    //----------------------------------------------------------------------
    protected virtual void DoBegin(ZDirWay dirWay)
    {
    }

    //----------------------------------------------------------------------
    protected virtual void DoEnd()
    {
    }

    //----------------------------------------------------------------------
    protected virtual JalriNor.ZIJob DoCancel()
    {
        return null;
    }
}
