/*
 * A skill-upgrade arrow component holding a skill id and arrow type, which can shift its
 * GameObject's local position by a given offset.
 */
using UnityEngine;
using FF.Utility;

class SyviLiaMenuPanelSkillUpgradeArrow : MonoBehaviour
{
	public string skillId;
	public SyviLiaMenuPanelSkillUpgradeArrowType arrowType = SyviLiaMenuPanelSkillUpgradeArrowType.None;
	
	public void Awake()
	{
	}
	
	public void Start()
	{
	}

	public void AddLocalPos(Vector3 localPos)
	{	
		this.gameObject.transform.localPosition += localPos;
	}
}

class SkillUpgradeArrowDataStorage
{
	
}
