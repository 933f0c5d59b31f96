/*
 * Menu panel for gear upgrades that only supplies its type and its slide positions; start, show
 * and hide do nothing.
 */
using UnityEngine;

internal class ZGDfiMenuPanelGearUpgradeController : ZGDfiMenuPanelBaseController
{
	/// <summary>
	/// Vector2 values convert to Vector3 with z set to 0.
	/// </summary>
	protected override Vector3	anchorOffsetActive	{ get { return new Vector2(-0.1f, 0.1f); } }
	protected override Vector3	anchorOffsetPassive	{ get { return new Vector2(40f, 0.1f); } }

	public override ZGDfiMenuPanelType panelType { get { return ZGDfiMenuPanelType.Gear; } }
	
	protected override void DoStart ()
	{
		
	}

	protected override void	DoShow (object context)
	{

	}

	protected override void DoHide ()
	{
	}
}
