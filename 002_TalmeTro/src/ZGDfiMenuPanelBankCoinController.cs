/*
 * The coin bank panel returns its type plus active and passive anchors and positions; the passive
 * x values sit 55 anchor units and 10000 position units further left.
 */
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelBankCoinController : ZGDfiMenuPanelBaseController
{
	public override ZGDfiMenuPanelType panelType {get {return ZGDfiMenuPanelType.BankCoin;}}
	protected override Vector3 anchorOffsetActive {get {return new Vector2(-0.055f, -0.6f);}}
	protected override Vector3 anchorOffsetPassive {get {return new Vector2(-55.055f, -0.6f);}}
	protected override Vector3 localPosActive {get {return new Vector3(-164f, 150f);}}
	protected override Vector3 localPosPassive {get {return new Vector3(-10164f, 150f);}}
}
