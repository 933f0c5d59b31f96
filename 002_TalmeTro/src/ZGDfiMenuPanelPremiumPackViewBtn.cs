/*
 * Premium pack cell button whose only type is Purchase.
 */
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelPremiumPackViewBtn : ZGDfiButtonT<ZGDfiMenuPanelPremiumPackViewBtn.BtnType>
{
	public enum BtnType
	{
		Purchase,
	}
}
