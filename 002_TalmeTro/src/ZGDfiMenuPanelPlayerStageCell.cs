/*
 * Shows one player's name and stage name in upper case on two labels that DoAwake finds by child
 * name. SetData must therefore run after awake.
 */
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelPlayerStageCell : ZGDfiTableViewCell {
    private UILabel _lblPlayer;
    private UILabel _lblStage;
    public ZGDfiMenuPlayerType playerType;

    protected override void DoAwake() {
        var trLblPlayer = transform.Find("lbl_player");
        _lblPlayer = trLblPlayer.GetComponent<UILabel>();
        var trLblStage = transform.Find("lbl_stage");
        _lblStage = trLblStage.GetComponent<UILabel>();
    }

    public void SetData(ZGDfiMenuPanelPlayerStage.DataPlayer dataPlayer) {
        _lblPlayer.text = dataPlayer.playerName.ToUpper();
        _lblStage.text = dataPlayer.playerStageType.ToName().ToUpper();
    }
}
