/*
 * Help menu panel. Showing it starts a help job, and when that job calls back, the panel marks
 * itself inactive in the menu controller and raises eventShowHelpComplete.
 */
using UnityEngine;

using System;

internal class ZGDfiMenuPanelHelpController : ZGDfiMenuPanelBaseController
{
	public override ZGDfiMenuPanelType panelType { get { return ZGDfiMenuPanelType.Help; } }

	protected override Vector3 anchorOffsetActive	{ get { return new Vector2(-0.004f, 0.26f); } }
	protected override Vector3 anchorOffsetPassive	{ get { return new Vector2(-100.004f, 0.26f); } }

	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check.
	/// </summary>
	public System.Action	eventShowHelpComplete = delegate {};
	
	protected override void DoStart ()
	{
		
	}

	protected override void	DoShow (object context)
	{
		ZGDfiMenuJobShowHelp	jobShowHelp = new ZGDfiMenuJobShowHelp(DoFuncShowHelpComplete);
		jobShowHelp.Begin();
	}

	private void	DoFuncShowHelpComplete ()
	{
		menuController.ChangePanelState(ZGDfiMenuPanelType.Help, false);
		eventShowHelpComplete();
	}
}
