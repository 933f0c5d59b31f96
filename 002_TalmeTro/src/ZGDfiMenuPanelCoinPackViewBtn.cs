/*
 * Coin pack cell button whose only type is Purchase.
 */
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelCoinPackViewBtn : ZGDfiButtonT<ZGDfiMenuPanelCoinPackViewBtn.BtnType>
{
	public enum BtnType
	{
		Purchase,
	}
}
