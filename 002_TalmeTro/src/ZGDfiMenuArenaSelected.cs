/*
 * Shows one arena's localized name on the child label "lbl_arena" and keeps its data so arenaType
 * can be read back, giving None until an arena is set.
 */
using System;

using UnityEngine;

using JalriNor.Global;
using JalriNor.Unity3d;

internal class ZGDfiMenuArenaSelected : MonoBehaviour {
  //
  private ZGDfiLabel _lblArena;
  private ZGDfiMenuDataStorageArena.DataArena _dataArena;
  private bool _isLocked;

  //
  #region Unity life cycle
  public void Awake() {
    var sectionLblArena = transform.Find("lbl_arena");
    this._lblArena = sectionLblArena.GetComponent<ZGDfiLabel>();
  }
  #endregion

  //
  public ZGDfiMenuArenaType arenaType {
    get {
      return this._dataArena != null ? this._dataArena.arenaType : ZGDfiMenuArenaType.None;
    }
  }

  //
  public void SetArena(ZGDfiMenuDataStorageArena.DataArena dataArena) {
    // A null arena is ignored, so the previous arena and label text stay as they were.
    if (dataArena != null) {
      this._dataArena = dataArena;
      this._lblArena.SetLocalizedText(TalmeTro.ZLocUtility.String(this._dataArena.arenaNameId));
    }
  }
}
