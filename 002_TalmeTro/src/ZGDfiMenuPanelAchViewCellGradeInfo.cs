/*
 * Toggles a grade marker between its normal and locked sprites, with the grade it represents set
 * in the inspector; the achievement cell calls ChangeState on each marker.
 */
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

class ZGDfiMenuPanelAchViewCellGradeInfo : MonoBehaviour
{
    [SerializeField] private ZGDfiMissionGradeType _missionGradeType;
    private UISprite _sptGradeNormal;
    private UISprite _sptGradeLocked;

    public void Awake()
    {
        var normalTrans = gameObject.transform.Find("spt_grade_normal");
        _sptGradeNormal = normalTrans.GetComponent<UISprite>();
        var lockedTrans = gameObject.transform.Find("spt_grade_locked");
        _sptGradeLocked = lockedTrans.GetComponent<UISprite>();
        // Markers start locked until a cell compares their grade with the mission.
        ChangeState(false);
    }

    public ZGDfiMissionGradeType MissionGradeType {
        get {return _missionGradeType;}
    }

    public void ChangeState(bool isActive) {
        const bool isNormalState = true;
        _sptGradeNormal.gameObject.SetActive(isActive == isNormalState);
        _sptGradeLocked.gameObject.SetActive(!isActive);
    }
}
