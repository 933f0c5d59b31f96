/*
 * Shows one skill as a table-view cell in the upgrade menu. On awake it finds its two image
 * buttons and description label among its children and starts Disabled. SetSkillData then picks a
 * state from the current profile and SyviLiaMenuSkillUtility.IsSkillLocked. SwitchToState applies
 * that state by toggling the collider, choosing which child button is active and setting the same
 * sprite on both buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;
using FF.Utility;

class SyviLiaMenuPanelSkillUpgradeCell : ZGDfi2DTableViewCell
{
	const string _sptBtnSkillLocked = "spt_btn8_locked";
	
	const string btnSkillName = "btn_skill";
	const string btnSkillLockedName = "btn_skill_locked";

	enum CellState
	{
		Idle, Disabled, Locked, NotActivated, Activated
	}
	
	UIImageButton _uiImageBtn;                 
	UIImageButton _uiImageBtnLocked;
	ZGDfiLabel _lblDescription;

	CellState _state;
	string _sptSkill = string.Empty;
	
	/// <summary>
	/// transform.Find returns null when a child name is absent, so a prefab without these children
	/// fails here at GetComponent.
	/// </summary>
	void Init()
	{
		var trBtn = transform.Find(btnSkillName);
		_uiImageBtn = trBtn.GetComponent<UIImageButton>();

		var trBtnLocked = transform.Find(btnSkillLockedName);
		_uiImageBtnLocked = trBtnLocked.GetComponent<UIImageButton>();

		var trDescription = transform.Find("lbl_description");
		_lblDescription = trDescription.GetComponent<ZGDfiLabel>();
	}
	
	protected override void DoAwake()
	{
		Init();

		// Until SetSkillData runs, the cell cannot be clicked and shows neither button.
		SwitchToState(CellState.Disabled);
	}
	
	public void SetSkillData(List<ZGDfiMenuDataStorageSkill.ZGDfiDataSkill> skills, NorroRel.ZCharacterType characterType, ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill)
	{
		if (skill != null)
		{
			_sptSkill = skill.data.GetValue<string>(TalmeTro.ZDataKey.skillSpt);
			// The label reads current level over maximum; for example, level 2 with a maximum of 5
			// shows "2/5".
			_lblDescription.text = string.Format("{0}/{1}", ZGDfiProfileManager.sharedInstance.curProfile.GetSkillLevel(characterType, skill.id),
															 skill.data.GetValue<int>(TalmeTro.ZDataKey.skillMaxSkillLevel));

			var isSkillLocked = SyviLiaMenuSkillUtility.IsSkillLocked(skills, characterType, skill);
			if (isSkillLocked)
			{
				SwitchToState(CellState.Locked);
			}
			else
			{
				var levelValue = ZGDfiProfileManager.sharedInstance.curProfile.GetSkillLevel(characterType, skill.id);
				if (levelValue == 0)
				{
					SwitchToState(CellState.NotActivated);
				}
				else
				{
					SwitchToState(CellState.Activated);
				}
			}
		}
		else
		{
			// A null skill only turns off selection, so the cell keeps its previous state, which
			// is Disabled if no skill was ever set.
			isSelectable = false;
		}
	}
	
	void ChangeSkillSpt(string sptName)
	{
		DoChangeSkillSpt(_uiImageBtn, sptName);
		DoChangeSkillSpt(_uiImageBtnLocked, sptName);
	}
	
	void DoChangeSkillSpt(UIImageButton uiImageBtn, string sptName)
	{
		uiImageBtn.normalSprite = sptName;
		uiImageBtn.hoverSprite = sptName;
		uiImageBtn.pressedSprite = sptName;
		uiImageBtn.target.spriteName = _uiImageBtn.normalSprite;
	}

	void SwitchToState(CellState state)
	{
		switch (state)
		{
			// Disabled is the only state that turns the collider off and hides both buttons.
			case CellState.Disabled:
				collider.enabled = false;
				gameObject.SetChildActiveRecursively(btnSkillName, false);
				gameObject.SetChildActiveRecursively(btnSkillLockedName, false);
				ChangeSkillSpt(_sptBtnSkillLocked);
				break;

			// Locked shows btn_skill with the locked sprite, while NotActivated shows
			// btn_skill_locked with the skill's own sprite.
			case CellState.Locked:
				collider.enabled = true;
				gameObject.SetChildActiveRecursively(btnSkillName, true);
				gameObject.SetChildActiveRecursively(btnSkillLockedName, false);
				ChangeSkillSpt(_sptBtnSkillLocked);
				break;

			case CellState.NotActivated:
				collider.enabled = true;
				gameObject.SetChildActiveRecursively(btnSkillName, false);
				gameObject.SetChildActiveRecursively(btnSkillLockedName, true);
				ChangeSkillSpt(_sptSkill);
				break;

			case CellState.Activated:
				collider.enabled = true;
				gameObject.SetChildActiveRecursively(btnSkillName, true);
				gameObject.SetChildActiveRecursively(btnSkillLockedName, false);
				ChangeSkillSpt(_sptSkill);
				break;
		}
	
		_state = state;
	}
}
