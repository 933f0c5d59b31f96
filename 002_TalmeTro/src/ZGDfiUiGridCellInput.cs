/*
 * Grid cell for an NGUI UIInput, fetched in Awake; it adds no lock or focus handling of its own.
 */
using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridCellInput : ZGDfiUiGridCellBase 
{
    private UIInput _input;

    protected override void DoAwake()
    {
        _input = GetComponent<UIInput>();
    }

    protected override void DoOnDestroy()
    {
    }
}
