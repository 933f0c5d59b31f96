/*
 * Button type for the result row's invite button, with the single kind Friend.
 */
using UnityEngine;

internal class ZGDfiScreenBtnInvite : ZGDfiButtonT<ZGDfiScreenBtnInvite.BtnType>
{
	public enum BtnType : int
	{
		Friend = 0,
	};
}
