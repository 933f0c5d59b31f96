/*
 * Shows one character's skills as a 5-by-3 grid, draws an arrow from each skill toward its parent,
 * and turns a cell tap into an upgrade, locked or maxed alert. Start resolves the skill storage,
 * table, purchase delegate and arrow container; ReloadDataAndSelectDefault must then run to load
 * the skills, fill the table and rebuild the arrows. A tap on an unlocked, non-maxed skill keeps
 * it in _dataSkill until the alert's OK button hands it to the purchase delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FF.Utility;
using JalriNor.Unity3d;

class ZGDfiMenuPanelSkillUpgrade : MonoBehaviour, ZGDfiI2DTableViewDataSource, ZGDfiI2DTableViewDelegate
{
	/// <summary>
	/// Grid size read by the table-view data source; both counts drop to 0 while no character is
	/// set.
	/// </summary>
	const int _rowCount = 3;
	const int _columnCount = 5;
	
	/// <summary>
	/// Button indices of the upgrade alert, matched in DoClickedBtnAtIndex; the cancel index is
	/// also passed when the alert is shown.
	/// </summary>
	const int buttonIndexOk = 0;
	const int buttonIndexCancel = 1;
	
	public GameObject prefabCell;
	public GameObject goSkillPurchaseDelegate;
	
	public GameObject prefabArrowUp;
	public GameObject prefabArrowDown;
	public GameObject prefabArrowRight;
	public GameObject prefabArrowLongRight;
	public GameObject prefabArrowUpRight;
	public GameObject prefabArrowDownRight;
	public GameObject prefabArrowLongUp;
	public GameObject prefabArrowLongDown;
	
	/// <summary>
	/// Cell size and padding place the arrows in GetLocalPos: one cell step is size plus twice the
	/// padding, 136 by 126 with these defaults.
	/// </summary>
	public Vector2 sizeCell = new Vector2(56, 56);
	public Vector2 paddingCell0 = new Vector2(40, 35);
	
	ZGDfiMenuCharacterType _characterType = ZGDfiMenuCharacterType.None;
	
	ZGDfi2DTableView _tableViewSkill;
	
	/// <summary>
	/// Skill awaiting confirmation: set just before the upgrade alert opens and cleared after any
	/// of its buttons.
	/// </summary>
	ZGDfiMenuDataStorageSkill.ZGDfiDataSkill _dataSkill;
	
	ZGDfiIMenuPanelSkillPurchaseDelegate _skillPurchaseDelegate;
	List<ZGDfiMenuDataStorageSkill.ZGDfiDataSkill> _skills;
	/// <summary>
	/// Arrows currently shown, kept so the next reload can destroy them.
	/// </summary>
	readonly List<GameObject> _goArrows = new List<GameObject>();
	/// <summary>
	/// Maps a (column, row) offset from parent to child skill to the arrow drawn between them;
	/// offsets not listed get no arrow.
	/// </summary>
	readonly Dictionary<Vector2, SyviLiaMenuPanelSkillUpgradeArrowType> _vectorToArrowType = new Dictionary<Vector2, SyviLiaMenuPanelSkillUpgradeArrowType>();
	Transform _trContainerArrow;

	ZGDfiMenuDataStorageSkill _dataStorageSkill;
	
	public void Start()
	{
		_dataStorageSkill = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageSkill>();
		
		_tableViewSkill = GetComponent<ZGDfi2DTableView>();
		_skillPurchaseDelegate = goSkillPurchaseDelegate.TryGetScriptOfType<ZGDfiIMenuPanelSkillPurchaseDelegate>();

		_trContainerArrow = this.transform.Find("container_arrow");
		
		// Row offsets are negative upward: a child one row above its parent has offset (0, -1), an
		// Up arrow.
		_vectorToArrowType.Add(new Vector2(0, -1), SyviLiaMenuPanelSkillUpgradeArrowType.Up);
		_vectorToArrowType.Add(new Vector2(0, 1), SyviLiaMenuPanelSkillUpgradeArrowType.Down);
		_vectorToArrowType.Add(new Vector2(1, 0), SyviLiaMenuPanelSkillUpgradeArrowType.Right);
		_vectorToArrowType.Add(new Vector2(2, 0), SyviLiaMenuPanelSkillUpgradeArrowType.LongRight);
		_vectorToArrowType.Add(new Vector2(1, -1), SyviLiaMenuPanelSkillUpgradeArrowType.UpRight);
		_vectorToArrowType.Add(new Vector2(1, 1), SyviLiaMenuPanelSkillUpgradeArrowType.DownRight);
		_vectorToArrowType.Add(new Vector2(0, -2), SyviLiaMenuPanelSkillUpgradeArrowType.LongUp);
		_vectorToArrowType.Add(new Vector2(0, 2), SyviLiaMenuPanelSkillUpgradeArrowType.LongDown);
	}
	
	public void ReloadDataAndSelectDefault(ZGDfiMenuCharacterType characterType)
	{
		// Character and skills are set before Reload so the data-source members below read the new
		// values.
		_characterType = characterType;
		
		var gpCharacterType = _characterType.ToGpCharacterType();

		_skills = _dataStorageSkill.GetSkills(gpCharacterType);
		
		_tableViewSkill.Reload();
		
		// Old arrows go before new ones are built, so a repeated reload does not stack them.
		DeleteArrows();
		InitArrows();
	}
	
	void DoClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex)
	{
		switch (buttonIndex)
		{
			case buttonIndexCancel:
				break;
				
			case buttonIndexOk:
				_skillPurchaseDelegate.HandleSkillPurchase(_dataSkill);
				break;
		}
		
		// Cleared on every button, so a later alert cannot reuse a stale skill.
		_dataSkill = null;
	}
	
	void DeleteArrows()
	{
		// Detaching first empties the container at once, since Destroy only takes effect at the
		// end of the frame.
		_trContainerArrow.transform.DetachChildren();
		
		foreach (var goArrow in _goArrows)
			Destroy(goArrow.gameObject);
		
		_goArrows.Clear();
	}
	
	void InitArrows()
	{
		foreach (var skill in _skills)
		{
			var arrowType = GetArrowType(skill);
			// Skills without a parent, or whose parent lies at an unlisted offset, get no arrow,
			// so GetArrow never receives None from here.
			if (arrowType == SyviLiaMenuPanelSkillUpgradeArrowType.None)
				continue;
			
			var goArrow = GetArrow(arrowType);
			var arrow = goArrow.GetComponent<SyviLiaMenuPanelSkillUpgradeArrow>();
			arrow.skillId = skill.id;
			
			// Setting the parent this way keeps the world scale, so the local scale is reset to
			// one next.
			arrow.transform.parent = _trContainerArrow;
			goArrow.transform.localScale = Vector3.one;
			
			var localPos = GetLocalPos(skill);
			goArrow.transform.localPosition = localPos;
			
			_goArrows.Add(goArrow);
		}
	}
	
	Vector3 GetLocalPos(ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill)
	{
		// Only called for skills that got an arrow, which always have a non-empty parent path.
		var parentSkillPath = skill.data.GetValue<string>(TalmeTro.ZDataKey.skillParentPath);
		
		var parentIndexPath = SyviLiaMenuSkillUtility.GetIndexPath(parentSkillPath);
		// Position comes from the parent's cell: with the defaults x = (column + 1) * 136 - 80 and
		// y = row * 126 - 70, so column 1, row 2 gives (192, 182), returned as (192, -182).
		var parentPos = Vector2.Scale((new Vector2(parentIndexPath.column + 1, parentIndexPath.row)), (sizeCell + 2 * paddingCell0)) - (2 * paddingCell0);
		
		return new Vector3(parentPos.x, - parentPos.y, 0);
	}
	
	SyviLiaMenuPanelSkillUpgradeArrowType GetArrowType(ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill)
	{
		var type = SyviLiaMenuPanelSkillUpgradeArrowType.None;
		
		var skillId = skill.id;
		
		var indexPath = SyviLiaMenuSkillUtility.GetIndexPath(skill.path);
		var parentSkillPath = skill.data.GetValue<string>(TalmeTro.ZDataKey.skillParentPath);
		if (!(string.IsNullOrEmpty(parentSkillPath)))
		{
			var parentIndexPath = SyviLiaMenuSkillUtility.GetIndexPath(parentSkillPath);
			
			// Offset is child minus parent: child at column 2, row 1 with parent at column 1, row
			// 1 gives (1, 0), Right; a parent at column 0 gives (2, 0), LongRight.
			var newVector = new Vector2(indexPath.column - parentIndexPath.column, indexPath.row - parentIndexPath.row);
			if (_vectorToArrowType.ContainsKey(newVector))
				type = _vectorToArrowType[newVector];
		}
		
		return type;
	}
	
	GameObject GetArrow(SyviLiaMenuPanelSkillUpgradeArrowType arrowType)
	{
		GameObject prefab = null;
		
		switch (arrowType)
		{
			case SyviLiaMenuPanelSkillUpgradeArrowType.Up:
				prefab = prefabArrowUp;
				break;
				
			case SyviLiaMenuPanelSkillUpgradeArrowType.Down:
				prefab = prefabArrowDown;
				break;
				
			case SyviLiaMenuPanelSkillUpgradeArrowType.Right:
				prefab = prefabArrowRight;
				break;
				
			case SyviLiaMenuPanelSkillUpgradeArrowType.LongRight:
				prefab = prefabArrowLongRight;
				break;
				
			case SyviLiaMenuPanelSkillUpgradeArrowType.UpRight:
				prefab = prefabArrowUpRight;
				break;
				
			case SyviLiaMenuPanelSkillUpgradeArrowType.DownRight:
				prefab = prefabArrowDownRight;
				break;
				
			case SyviLiaMenuPanelSkillUpgradeArrowType.LongUp:
				prefab = prefabArrowLongUp;
				break;
			
			case SyviLiaMenuPanelSkillUpgradeArrowType.LongDown:
				prefab = prefabArrowLongDown;
				break;
				
			case SyviLiaMenuPanelSkillUpgradeArrowType.None:
				break;
		}
		
		var goArrow = (GameObject) Instantiate(prefab);
		return goArrow;
	}
	
	public int numberOfColumnsInTableView
	{
		get
		{
			return (_characterType != ZGDfiMenuCharacterType.None ? _columnCount : 0);
		}
	}
	
	public int GetNumberOfCellsInColumn(int columnIndex)
	{
		return (_characterType != ZGDfiMenuCharacterType.None ? _rowCount : 0);
	}
	
	public ZGDfi2DTableViewCell GetTableViewCellForRowAtIndexPath(ZGDfi2DTableView tableView, IndexPath indexPath)
	{
		var goCell = (GameObject) Instantiate(prefabCell);
		
		var cell = goCell.GetComponent<SyviLiaMenuPanelSkillUpgradeCell>();
		
		var skillPath = SyviLiaMenuSkillUtility.GetSkillPath(indexPath);
		// An index path whose skill path matches no skill gets null from Find, which is still
		// passed to SetSkillData.
		var skill = _skills.Find((item) => {
			return item.path == skillPath;
		});
		cell.SetSkillData(_skills, _characterType.ToGpCharacterType(), skill);

		var uiCell = cell.GetComponent<ZGDfiUiGridCell2DTableViewCell>();
		
		return cell;
	}
	
	public void OnTrySelectCell(ZGDfi2DTableView tableView, IndexPath indexPath, out bool shouldBeSelected)
	{
		// Cells are never selected; a tap only opens one of three alerts.
		shouldBeSelected = false;
		
		var skillPath = SyviLiaMenuSkillUtility.GetSkillPath(indexPath);
		ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill = _skills.Find((item) => {
			return item.path == skillPath;
		});
		
		var skillName = TalmeTro.ZLocUtility.String(skill.data.GetValue<string>(TalmeTro.ZDataKey.skillNameKey)).text;
		var locSkillTitle = TalmeTro.ZLocUtility.StringFormat(skill.data.GetValue<string>(TalmeTro.ZDataKey.skillNameKey), skillName);
		
		// The current level from the profile picks the entry of the description and cost arrays:
		// at level 2 the third entry is read.
		var skillLevelCur = ZGDfiProfileManager.sharedInstance.curProfile.GetSkillLevel(_characterType.ToGpCharacterType(), skill.id);
		var skillLevelMax = skill.data.GetValue<int>(TalmeTro.ZDataKey.skillMaxSkillLevel);
		var locSkillDescription = TalmeTro.ZLocUtility.String(skill.data.GetArrayValue<string>(skillLevelCur, TalmeTro.ZDataKey.skillDescriptionArrayKey));
		var sptSkill = skill.data.GetValue<string>(TalmeTro.ZDataKey.skillSpt);
		
		// Below max and unlocked opens the upgrade alert with the cost; below max and locked names
		// the parent and minimum player level; at or above max shows the maxed alert.
		if (skillLevelCur < skillLevelMax)
		{
			var skillCost = skill.data.GetArrayValue<int>(skillLevelCur, TalmeTro.ZDataKey.skillCostArray);
			
			var isSkillLocked = SyviLiaMenuSkillUtility.IsSkillLocked(_skills, _characterType.ToGpCharacterType(), skill);
			if (isSkillLocked == false)
			{
				// Stored before the alert opens so DoClickedBtnAtIndex can hand it to the purchase
				// delegate on OK.
				_dataSkill = skill;
				ZGDfiAlertView.CreateAndShowSkillUpgrade(locSkillTitle, locSkillDescription, skillLevelCur, sptSkill, DoClickedBtnAtIndex, buttonIndexCancel, new ZGDfiLocalizedString[] { TalmeTro.ZLocUtility.StringFormat("common_format_string", skillCost) });
			}
			else
			{
				var skillParent = SyviLiaMenuSkillUtility.GetDataSkillParent(_skills, skill);
				ZGDfiLocalizedString locSkillParentTitle = (skillParent != null ? TalmeTro.ZLocUtility.String(skillParent.GetValue<string>(TalmeTro.ZDataKey.skillNameKey)) : TalmeTro.ZLocUtility.String("common_empty_string"));
				
				var playerLevelMin = SyviLiaMenuSkillUtility.GetMinPlayerLevel(skill);
				ZGDfiAlertView.CreateAndShowSkillLocked(locSkillTitle, locSkillDescription, skillLevelCur, playerLevelMin, locSkillParentTitle, null, -1);
			}
		}
		else
		{
			ZGDfiAlertView.CreateAndShowSkillMaxed(locSkillTitle, locSkillDescription, skillLevelCur, sptSkill, null, -1);
		}
	}
	
	public void OnDidTableChangeSelection(ZGDfi2DTableView tableView)
	{

	}
}
