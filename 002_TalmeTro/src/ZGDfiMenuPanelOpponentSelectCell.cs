/*
 * Picker cell that keeps its opponent type and shows that type's string id, upper-cased, in its
 * lbl_opponent label.
 */
using System;

using UnityEngine;

using JalriNor.Unity3d;

using NorroRel;
using TalmeTro;

class ZGDfiMenuPanelOpponentSelectCell : ZGDfiPickerViewCell {
    private ZGDfiMenuOpponentType _opponentType;

    public ZGDfiMenuOpponentType opponentType {
        get { return _opponentType; }
        // Assigning a type refreshes the label at once, so the stored type and the shown text
        // always match.
        private set {
            _opponentType = value;

            UILabel lblOpponent = this.transform.Find("lbl_opponent").GetComponent<UILabel>();
            lblOpponent.text = _opponentType.ToStringId().ToUpper();
        }
    }

    public void SetOpponentData(ZGDfiMenuAbstractDataStorageOpponent.DataOpponent data) {
        this.opponentType = data.oppponentType;
    }
}
