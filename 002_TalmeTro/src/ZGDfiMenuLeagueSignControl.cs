/*
 * Sets the league icon sprite for a league value: Start caches the sprite under "spt_icon", and
 * SetData maps each of the four leagues to its sprite name, while any other value clears the
 * sprite name.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;

internal class ZGDfiMenuLeagueSignControl : MonoBehaviour
{
	private const string _sptLeagueBronze = "spt_icon_sword1";
	private const string _sptLeagueSilver = "spt_icon_sword2";
	private const string _sptLeagueGolden = "spt_icon_sword3";
	private const string _sptLeaguePlatinum = "spt_icon_sword4";
	private UISprite _sptLeague;
	
	public void Start()
	{
		Transform tfmSptLeague = transform.Find("spt_icon");
		_sptLeague = tfmSptLeague.GetComponent<UISprite>();
	}

	/// <summary>
	/// Must run after Start, since it writes to the sprite cached there.
	/// </summary>
	public void SetData(ZGDfiLeagueNum leagueNum)
	{
		string spriteName = string.Empty;
		
		switch (leagueNum)
		{
			case ZGDfiLeagueNum.Bronze:
				spriteName = _sptLeagueBronze;
				break;
			case ZGDfiLeagueNum.Silver:
				spriteName = _sptLeagueSilver;
				break;
			case ZGDfiLeagueNum.Gold:
				spriteName = _sptLeagueGolden;
				break;
			case ZGDfiLeagueNum.Platinum:
				spriteName = _sptLeaguePlatinum;
				break;
		}

		_sptLeague.spriteName = spriteName;
	}
}
