/*
 * Picker cell for one arena, using two sprites with the same sprite name: selected shows the
 * normal sprite and hides the fading overlay, while deselected shows the locked sprite and the
 * fading overlay. SetArena needs DoAwake to have found both sprites first, and it puts the cell in
 * the deselected look.
 */
using UnityEngine;

internal class ZGDfiMenuPanelArenaSelectCell : ZGDfiPickerViewCell {
  //
  private ZGDfiMenuDataStorageArena.DataArena _dataArena;
  private UISprite _sptArena;
  private UISprite _sptArenaLocked;

  //
  public ZGDfiMenuArenaType arenaType { get { return this._dataArena.arenaType; } }

  public void SetArena(ZGDfiMenuDataStorageArena.DataArena dataArena) {
    this._dataArena = dataArena;
    this._sptArena.spriteName = dataArena.spriteName;
    this._sptArenaLocked.spriteName = dataArena.spriteName;

    this.ChangeControlState(false);
  }

  #region ZGDfiPickerViewCell implementation
  protected override void DoAwake() {
    var sectionSptArena = this.transform.Find("container1/spt_icon_arena");
    this._sptArena = sectionSptArena.GetComponent<UISprite>();

    var sectionSptArenaLocked = this.transform.Find("container1/spt_icon_arena_locked");
    this._sptArenaLocked = sectionSptArenaLocked.GetComponent<UISprite>();
  }

  protected override void DoDeselect() {
    this.ChangeControlState(false);
  }

  protected override void DoSelect() {
    this.ChangeControlState(true);
  }
  #endregion

  #region private methods
  private void ChangeControlState(bool isSelected) {
    // For example, selecting the cell turns the fading overlay and locked sprite off and the
    // normal sprite on; deselecting reverses all three.
    ZGDfiMenuTools.SetChildActiveRecursively(this.gameObject, "container0/spt_fading", !isSelected);
    this._sptArena.gameObject.SetActive(isSelected);
    this._sptArenaLocked.gameObject.SetActive(!isSelected);
  }
  #endregion
}
