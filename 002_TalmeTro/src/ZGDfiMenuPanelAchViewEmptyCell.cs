/*
 * Achievement cell variant whose awake step sets up nothing.
 */
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;

class ZGDfiMenuPanelAchViewEmptyCell : ZGDfiMenuPanelAchViewGenericCell
{
    protected override void DoAwake()
    {
    }
}
