/*
 * Shows a league's localized name, its rating bounds and the current profile's rating. Start fills
 * the map from league to text id, so SetData must run after it; SetData then looks up the name,
 * picks a rating format and reads the profile rating.
 */
using System.Collections.Generic;
using UnityEngine;
using TalmeTro;
using JalriNor.Skeleton;

internal class ZGDfiMenuLeagueInfo : MonoBehaviour
{
	public ZGDfiLabel lblLeagueName;
	public ZGDfiLabel lblInfoLeague;
	public ZGDfiLabel lblInfoPlayer;
	private readonly Dictionary<ZGDfiLeagueNum, string> _leagueNameIds = new Dictionary<ZGDfiLeagueNum, string>();

	public void Start()
	{
		_leagueNameIds.Add(ZGDfiLeagueNum.Bronze, "menu_league_bronze");
		_leagueNameIds.Add(ZGDfiLeagueNum.Silver, "menu_league_silver");
		_leagueNameIds.Add(ZGDfiLeagueNum.Gold, "menu_league_gold");
		_leagueNameIds.Add(ZGDfiLeagueNum.Platinum, "menu_league_platinum");
	}
	
	public void SetData(ZGDfiLeagueManager.DataLeagueRating dataLeague)
	{
		ZGDfiLeagueNum leagueNum = dataLeague.leagueNum;
		// A league that is not in the map throws KeyNotFoundException.
		string leagueNameTextId = _leagueNameIds[leagueNum];
		lblLeagueName.SetLocalizedText(ZLocUtility.String(leagueNameTextId));

		// Platinum shows only a minimum rating, and every other league shows its min–max range.
		ZGDfiLocalizedString localizedRatingMinMax =
			dataLeague.leagueNum == ZGDfiLeagueNum.Platinum ?
			ZLocUtility.StringFormat("menu_league_rating_min", dataLeague.ratingMin) :
			ZLocUtility.StringFormat("menu_league_rating_range", dataLeague.ratingMin, dataLeague.ratingMax);
		lblInfoLeague.SetLocalizedText(localizedRatingMinMax);

		int myRating = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.rating;
		// The rating goes through the dev formatter rather than a localized text id.
		lblInfoPlayer.SetLocalizedText(ZLocUtility.DevStringFormat("{0}", myRating));
	}
}
