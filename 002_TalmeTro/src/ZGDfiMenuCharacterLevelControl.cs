/*
 * Shows a character's level as localized text and shows progress toward the next level as a slider
 * fraction.
 */
using UnityEngine;

using TalmeTro;

class ZGDfiMenuCharacterLevelControl : MonoBehaviour
{
	private UISlider	_sliderLevel;
	private ZGDfiLabel	_label;
	
	private void Init()
	{
		Transform	t;
		
		t = this.transform.Find("lbl_level");
		_label = t.GetComponent<ZGDfiLabel>();
		
		t = this.transform.Find("slider_level");
		_sliderLevel = t.GetComponent<UISlider>();
	}
	
	public void SetValue(int curLevel, int curXp)
	{
		// Init runs on every call, so SetValue works even if it is called before this component
		// has started.
		Init();
		_label.SetLocalizedText(ZLocUtility.StringFormat("menu_upgrade_character_level", curLevel));
		// If GetLevelupXp returns 600, level 3 with 150 XP gives 0.25. A zero requirement makes
		// the float division yield infinity or NaN rather than throw.
		_sliderLevel.sliderValue = (float)curXp / (float)ZConst.GetLevelupXp(curLevel);
	}
}
