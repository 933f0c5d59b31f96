/*
 * Button type for the match results screen, with the kinds Continue and Friend.
 */
using UnityEngine;

internal class ZGDfiScreenBtnMatchResult : ZGDfiButtonT<ZGDfiScreenBtnMatchResult.BtnType>
{
	public enum BtnType : int
	{
		Continue = 0,
		Friend = 1,
	};
}
