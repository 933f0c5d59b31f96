/*
 * DataLeader is a read-only leader entry, and ZGDfiMenuPanelLeaderViewCell renders one entry as a
 * table row. The cell caches its three labels and background sprite by child path in DoAwake.
 * SetData then writes place, name and rating and picks the background.
 */
using UnityEngine;

public class DataLeader
{
	private readonly string _playerId;
	private readonly string _playerName;
	private readonly int _level;
	private readonly int _rating;
	private readonly int _place;

	public DataLeader(string playerId, string playerName, int level, int rating, int place)
	{
		_playerId = playerId;
		_playerName = playerName;
		_level = level;
		_rating = rating;
		_place = place;
	}

	public string playerId
	{
		get
		{
			return _playerId;
		}
	}

	public string playerName
	{
		get
		{
			return _playerName;
		}
	}
	
	public int level
	{
		get
		{
			return _level;
		}
	}

	public int rating
	{
		get
		{
			return _rating;
		}
	}

	public int place
	{
		get
		{
			return _place;
		}
	}

	public override string ToString ()
	{
		// Example: ("id7", "name7", 5, 1200, 3) gives "friend id:id7 name: name7 level: 5 rating:
		// 1200 position: 3".
		return string.Format ("friend id:{0} name: {1} level: {2} rating: {3} position: {4}", playerId, playerName, level, rating, place);
	}
}

internal class ZGDfiMenuPanelLeaderViewCell : ZGDfiMenuPanelLeaderGenericCell
{	
	private const string sptBackNameEven = "spt_back18";
	private const string sptBackNameOdd = "spt_back19";
	private const string sptBackNameCurrent = "spt_back36";
	
	public ZGDfiIMenuPanelFriendGameViewDelegate friendInviteDelegate;

	private ZGDfiLabel _lblName;
	private ZGDfiLabel _lblRating;
	private ZGDfiLabel _lblPlace;
	private UISprite _sptBack;
	
	public override DataLeaderCellType leaderCellType
	{
		get
		{
			return DataLeaderCellType.Data;
		}
	}
	
	/// <summary>
	/// These child paths must match the prefab layout, since Find returns null when a path is
	/// absent.
	/// </summary>
	protected override void DoAwake()
	{
		Transform placeTrans = gameObject.transform.Find("container_content/lbl_place");
		_lblPlace = placeTrans.GetComponent<ZGDfiLabel>();
		
		Transform nameTrans = gameObject.transform.Find("container_content/lbl_name");
		_lblName = nameTrans.GetComponent<ZGDfiLabel>();
		
		Transform ratingTrans = gameObject.transform.Find("container_content/container_rating/lbl_rating");
		_lblRating = ratingTrans.GetComponent<ZGDfiLabel>();
		
		Transform sptBackTrans = gameObject.transform.Find("container_content/spt_back");
		_sptBack = sptBackTrans.GetComponent<UISprite>();
	}
	
	public void SetData(DataLeader dataLeader, bool isEven)
	{
		// Place and rating print as plain integers, so place 3 shows "3". Level is not displayed.
		_lblPlace.text = string.Format("{0}", dataLeader.place);
		_lblName.text = dataLeader.playerName;
		_lblRating.text = string.Format("{0}", dataLeader.rating);

		// The logged-in player's own row gets spt_back36 whatever its parity. playerId must be
		// non-null for Equals to be called.
		if (dataLeader.playerId.Equals(ZGDfiLoginManager.sharedInstance.playerId)) {
			_sptBack.spriteName = sptBackNameCurrent;
		}
		else {
			_sptBack.spriteName = isEven?sptBackNameEven:sptBackNameOdd;
		}
	}
}
