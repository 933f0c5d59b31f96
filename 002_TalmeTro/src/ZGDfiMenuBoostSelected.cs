/*
 * Shows the localized description of one chosen boost in the child label "lbl_boost" and remembers
 * that boost for readers of dataBoost. Start must run before SetBoost, because the label is looked
 * up there.
 */
using System;
using UnityEngine;
using JalriNor.Unity3d;
using TalmeTro;

internal class ZGDfiMenuBoostSelected : MonoBehaviour {
    #region Fields

    private ZGDfiLabel _lblBoost;
    private ZGDfiMenuDataStorageBoost.DataBoost _dataBoost;

    #endregion Fields

    #region MonoBehaviour
	
	public void Start() {
		Transform tfLblGunName = transform.Find("lbl_boost");
		_lblBoost = tfLblGunName.GetComponent<ZGDfiLabel>();
	}

	#endregion MonoBehaviour

    #region Properties

    public ZGDfiMenuDataStorageBoost.DataBoost dataBoost {
        get {
            return _dataBoost;
        }
    }

    #endregion Properties

    #region Public / Internal

    public void SetBoost(ZGDfiMenuDataStorageBoost.DataBoost dataBoost) {
        _dataBoost = dataBoost;
        // A null boost clears the label instead of localizing a key.
        if (_dataBoost != null) {
            _lblBoost.SetLocalizedText(ZLocUtility.String(_dataBoost.GetValue <String>(ZDataKey.boostDescriptionKey)));
        }
        else {
            _lblBoost.text = String.Empty;
        }
    }

    #endregion Public / Internal
}
