/*
 * A table row that shows one player's local free-for-all result: character icon, medal sprite,
 * name, frag count and a background that alternates by row. DoAwake looks up the child objects by
 * name and fills the medal-to-sprite table. SetData depends on both, so it must be called after
 * DoAwake.
 */
using System.Collections.Generic;
using FF.Utility;
using TalmeTro;
using JalriNor.Global;

class ZGDfiMenuPanelResultFfaLocalCell
	: ZGDfiTableViewCell
{
	private const string sptBackNameEven         = "spt_back18";
	private const string sptBackNameOdd          = "spt_back19";
	private const string sptBackNameCurrent      = "spt_back36";
	
	private ZGDfiMenuScreenResultFfaLocalController.DataResult _dataResult;

	private ZGDfiLabel _lblPlayerName;
	private ZGDfiLabel _lblFrag;
	private UISprite _sptAward;
	private UISprite _sptIcon;
	private UISprite _sptBack;
	
	/// <summary>
	/// Each cell fills its own copy of this table in DoAwake, one entry for each of the four
	/// medals.
	/// </summary>
	private readonly Dictionary<ZGDfiEgContext.Medal, string> _awardToSprite = new Dictionary<ZGDfiEgContext.Medal, string>();

	protected override void DoAwake()
	{
		var sptBackTr = transform.Find("spt_back");
		_sptBack = sptBackTr.GetComponent<UISprite>();
		
		var lblPlayerNameTr = transform.Find("lbl_name");
		_lblPlayerName = lblPlayerNameTr.GetComponent<ZGDfiLabel>();
		
		var lblFragTr = transform.Find("lbl_frag");
		_lblFrag = lblFragTr.GetComponent<ZGDfiLabel>();
		
		var sptAwardTr = transform.Find("spt_award");
		_sptAward = sptAwardTr.GetComponent<UISprite>();
		
		var sptIconTr = transform.Find("spt_icon");
		_sptIcon = sptIconTr.GetComponent<UISprite>();
		
		_awardToSprite.Add(ZGDfiEgContext.Medal.Golden, "spt_icon_medal1");
		_awardToSprite.Add(ZGDfiEgContext.Medal.Silver, "spt_icon_medal2");
		_awardToSprite.Add(ZGDfiEgContext.Medal.Bronze, "spt_icon_medal3");
		_awardToSprite.Add(ZGDfiEgContext.Medal.Wooden, "spt_icon_medal4");
	}

	public void SetData(ZGDfiMenuScreenResultFfaLocalController.DataResult dataResult, bool isEven)
	{
		_dataResult = dataResult;

		var characterTypeId = _dataResult.playerOutcome.characterType.ToEnumId();
		// The icon key comes from the player's slot index, not the character type. The character
		// type only selects which character's data entry is read.
		string iconKey = string.Format(TalmeTro.ZDataKey.characterHudIconFormat, _dataResult.playerOutcome.slotIndex);
		var iconFieldPath = new []{
			TalmeTro.ZDataKey.characterHudData,
			iconKey,
		};
		
		// Reads the icon sprite name from that character's data at the path characterHudData
		// followed by the slot-specific key.
		var spriteName = JalriNor.Global.ZDataUtility.GetValue<string>
			(
				TalmeTro.ZDataKey.dataCharacters, 
				characterTypeId,
				iconFieldPath
				);
		
		_sptIcon.spriteName = spriteName;

		var award = _dataResult.playerOutcome.medal;
		// The indexer of a Dictionary throws KeyNotFoundException for any medal other than the
		// four added in DoAwake.
		_sptAward.spriteName = _awardToSprite[award];
		_lblPlayerName.text = _dataResult.playerOutcome.playerName;
		_lblFrag.text = _dataResult.playerOutcome.frags.ToString();
		
		// The view passes index % 2 == 0, so the first row (index 0) gets the even background.
		_sptBack.spriteName = isEven ? sptBackNameEven : sptBackNameOdd;
	}
}
