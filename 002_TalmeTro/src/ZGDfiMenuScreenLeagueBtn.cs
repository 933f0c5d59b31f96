/*
 * Button type for the league screen, whose only kind is Back.
 */
using UnityEngine;

internal class ZGDfiMenuScreenLeagueBtn : ZGDfiButtonT<ZGDfiMenuScreenLeagueBtn.BtnType>
{
	public enum BtnType : int
	{
		Back = 0,
	};
}
