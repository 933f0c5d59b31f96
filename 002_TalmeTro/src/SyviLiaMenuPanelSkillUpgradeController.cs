/*
 * Configures the skill menu panel: it reports panel type Skill and supplies anchor offsets and
 * local positions, with the passive values pushed far out along x.
 */
using UnityEngine;

class SyviLiaMenuPanelSkillUpgradeController : ZGDfiMenuPanelBaseController
{
	public override ZGDfiMenuPanelType panelType
	{
		get { return ZGDfiMenuPanelType.Skill; }
	}
	
	protected override Vector3 anchorOffsetActive
	{
		get { return new Vector2(- 0.055f, - 0.60f); }
	}
	
	protected override Vector3 anchorOffsetPassive
	{
		get { return new Vector2(- 55.055f, - 0.60f); }
	}
	
	protected override Vector3 localPosActive
	{
		get { return new Vector3(- 164, 150.0f); }
	}
	
	protected override Vector3 localPosPassive
	{
		get { return new Vector3(- 10164, 150.0f); }
	}
}
