/*
 * Abstract MonoBehaviour base whose grade type is always Grade0 and whose Start does nothing.
 */
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

abstract class ZGDfiMenuPanelAchViewCellGradeController : MonoBehaviour
{
    protected ZGDfiMissionGradeType MissionGradeType {get { return ZGDfiMissionGradeType.Grade0; }}

    public void Start()
    {
    }
}
