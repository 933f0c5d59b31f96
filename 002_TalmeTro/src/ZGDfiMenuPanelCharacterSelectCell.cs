/*
 * Table cell showing one character's small icon and a frame sprite. The frame is visible only
 * while the cell is selected.
 */
using UnityEngine;

internal class ZGDfiMenuPanelCharacterSelectCell : ZGDfiTableViewCell {
	private ZGDfiMenuDataStorageCharacter.DataCharacter _dataCharacter;
	private UISprite _sptCharacter;
	private UISprite _sptFrame;

	public ZGDfiMenuCharacterType characterType {
		get { return _dataCharacter.characterType; }
	}

	/// <summary>
	/// The frame starts hidden. SetDataCharacter relies on _sptCharacter, which is found here, so
	/// it must run after Awake.
	/// </summary>
	protected override void DoAwake() {
		Transform sptCharacterTransform = gameObject.transform.Find("spt_character");
		_sptCharacter = sptCharacterTransform.GetComponent<UISprite>();

		Transform sptFrameTransform = transform.Find("spt_frame");
		_sptFrame = sptFrameTransform.GetComponent<UISprite>();
		ChangeSptIconState(false);
	}

	protected override void DoDeselect() {
		ChangeSptIconState(false);
	}

	protected override void DoSelect() {
		ChangeSptIconState(true);
	}

	public void SetDataCharacter(ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter) {
		_dataCharacter = dataCharacter;
		// The icon sprite name comes from the entry's characterIconSmall value.
		_sptCharacter.spriteName = _dataCharacter.data.GetValue<string>(TalmeTro.ZDataKey.characterIconSmall);
	}

	/// <summary>
	/// The frame object is switched on when the cell is selected and off when it is deselected.
	/// </summary>
	private void ChangeSptIconState(bool isEnabled) {
		_sptFrame.gameObject.SetActive(isEnabled);
	}
}
