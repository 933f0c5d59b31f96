/*
 * Fills a character panel. Start finds the name label and the large icon sprite among the
 * children. SetData must run after Start, and it writes the localized name, the icon, and the
 * level and XP bar from the given character data.
 */
using UnityEngine;
using TalmeTro;

class ZGDfiMenuCharacterInfo : MonoBehaviour
{
	public ZGDfiMenuCharacterLevelControl characterLevelControl;
	
	private	ZGDfiLabel	_lblCharacter;
	private	UISprite	_sptCharacter;
	
	private ZGDfiMenuDataStorageCharacter.DataCharacter _dataCharacter;
	
	public void Start()
	{
		Transform	t = this.transform.Find("lbl_character");
		_lblCharacter = t.GetComponent<ZGDfiLabel>();
		
		t = this.transform.Find("spt_icon_character");
		_sptCharacter = t.GetComponent<UISprite>();
	}
	
	public void SetData(ZGDfiMenuDataStorageCharacter.DataCharacter data, int characterLevel, int characterXp, string playerName)
	{
		_dataCharacter = data;
		
		_lblCharacter.SetLocalizedText(ZLocUtility.String(_dataCharacter.GetValue<string>(ZDataKey.characterNameKey)));
		_sptCharacter.spriteName = _dataCharacter.GetValue<string>(ZDataKey.characterIconLarge1);
		
		// Level and XP go to the linked level control, which finds its own children on each call.
		characterLevelControl.SetValue(characterLevel, characterXp);
	}
}
