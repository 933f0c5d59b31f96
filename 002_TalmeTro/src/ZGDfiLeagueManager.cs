/*
 * Runs the league cycle for the current profile. After load it builds the four rating bands and
 * subscribes to profile-changed and league-activation-end events. An idle or closed profile gets a
 * new league. The league is chosen by rating and lasts a random time just under a day. Its start
 * time is recorded and bots are generated, with each bot's valor per match time written into the
 * profile's league section. A profile already in a league rebuilds its bots from that section
 * instead. Giving a reward closes the league and starts the next one straight away.
 */
using System;
using System.Collections.Generic;
using TalmeTro;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using JalriNor.Global;

internal class ZGDfiLeagueManager : ZScriptGlob<ZGDfiLeagueManager>
{
	#region Public members

	/// <summary>
	/// One league's rating band; both bounds are inclusive, as GetLeagueNum tests them with &gt;=
	/// and &lt;=.
	/// </summary>
	public class DataLeagueRating
	{
		#region Construction

		public DataLeagueRating(ZGDfiLeagueNum leagueNum, int ratingMin, int ratingMax)
		{
			_leagueNum = leagueNum;
			_ratingMin = ratingMin;
			_ratingMax = ratingMax;
		}

		#endregion

		#region Public members

		public ZGDfiLeagueNum leagueNum
		{
			get
			{
				return _leagueNum;
			}
		}

		public int ratingMin
		{
			get
			{
				return _ratingMin;
			}
		}

		public int ratingMax
		{
			get
			{
				return _ratingMax;
			}
		}

		#endregion

		#region Implementation

		private ZGDfiLeagueNum _leagueNum;
		private readonly int _ratingMin;
		private readonly int _ratingMax;

		#endregion
	}

	public ZGDfiLeagueManager()
	{
	}

	public List<ZGDfiLeagueBot> dataBots
	{
		get
		{
			return _dataBots;
		}
	}

	#endregion

	#region Implementation

	/// <summary>
	/// The bands are contiguous from 0 to int.MaxValue - 1. The event handlers only start receiving
	/// events after post-load has run.
	/// </summary>
	protected override void DoPostLoad()
	{
		_dataLeagueRating.Add(new DataLeagueRating(ZGDfiLeagueNum.Bronze, 0, 999));
		_dataLeagueRating.Add(new DataLeagueRating(ZGDfiLeagueNum.Silver, 1000, 1999));
		_dataLeagueRating.Add(new DataLeagueRating(ZGDfiLeagueNum.Gold, 2000, 2999));
		_dataLeagueRating.Add(new DataLeagueRating(ZGDfiLeagueNum.Platinum, 3000, int.MaxValue - 1));

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnProfileChanged;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLeagueActivatedProcessEnd += OnLeagueActivatedProcessEnd;
	}

	/// <summary>
	/// Returns null if the profile's active league has no band in the table.
	/// </summary>
	public DataLeagueRating GetCurLeagueRating()
	{
		ZGDfiLeagueNum leagueNum = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueActiveNum;
		DataLeagueRating ret = _dataLeagueRating.Find(item => item.leagueNum == leagueNum);
		return ret;
	}

	/// <summary>
	/// Order matters. The close event reports the old league number before CloseLeague runs.
	/// Premium and valor are then updated and saved, and only after that is a new league activated
	/// from the current rating.
	/// </summary>
	public void GiveRewardAndActivateNewLeague(int position, int deltaPremium)
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLeagueClose(ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueActiveNum.ToString(), position);
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddPremium(deltaPremium);
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ResetValor();

		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.CloseLeague();
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

		TryActivateNewLeague();
	}

	public int GetPremiumReward(string leagueNumStr, int position)
	{
		int premiumPerPosition = ZConst.GetPremiumPerLeaguePositionReward(leagueNumStr, position);
		return premiumPerPosition;
	}

	#endregion

	#region Implementation

	/// <summary>
	/// 86400 - 300 = 86100 seconds; league duration is drawn between 86100 and 86400.
	/// </summary>
	private const int _leagueTimeMin = 60 * 60 * 24 - 300; // day - 5 min
	private const int _leagueTimeMax = 60 * 60 * 24;       // day

	private readonly List<DataLeagueRating> _dataLeagueRating = new List<DataLeagueRating>();
	private readonly ZGDfiLeagueBotBuilder _leagueBotBuilder = new ZGDfiLeagueBotBuilder();
	private List<ZGDfiLeagueBot> _dataBots = new List<ZGDfiLeagueBot>();

	/// <summary>
	/// A null profile is ignored, and the bots are left as they were.
	/// </summary>
	private void OnProfileChanged(ZProfile profile)
	{
		// Setup league
		if (profile != null)
		{
			if (profile.leagueStateNum == ZGDfiLeagueStateNum.Idle
			    || profile.leagueStateNum == ZGDfiLeagueStateNum.Closed)
			{
				TryActivateNewLeague();
			}
			else
			{
				_dataBots = GetProfileDataBots();
			}
		}
	}

	/// <summary>
	/// Nothing happens without a profile. Old bot entries are removed and saved before the new bots
	/// are generated and written, so the section holds only the new league's bots.
	/// </summary>
	private void TryActivateNewLeague()
	{
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile)
		{
			RemoveLeagueBots();
			ZGDfiLeagueNum leagueNum = GetLeagueNum();

			// setup new
			int leagueTime = ZGDfiMenuUtility.GetRandomValue(_leagueTimeMin, _leagueTimeMax);
			DateTime leagueTimeStart = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.SetProfileNewLeagueData(leagueNum, leagueTime, leagueTimeStart);
			_dataBots = _leagueBotBuilder.GetBots(leagueNum, leagueTime);

			AddLeagueBots();
		}
	}

	public void RemoveLeagueBots()
	{
		ZSection profileSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueSection;
		// The keys are copied first so entries can be removed without changing the collection
		// being enumerated.
		List<string> botNames = new List<string>(profileSection.allKeys);
		foreach (string it in botNames)
		{
			profileSection.RemoveValue(it);
		}
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
	}

	public void AddLeagueBots()
	{
		ZSection profileSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueSection;
		// Reads the dataBots property, so _dataBots must already hold the bots to write. Each bot
		// gets a subsection named after it, with one value per match time, keyed by that time as a
		// decimal string.
		foreach (ZGDfiLeagueBot dataBot in dataBots)
		{
			ZSection botSection = profileSection.GetOrSetupSection(dataBot.name);
			foreach (int valorTime in dataBot.matchesTimes)
			{
				int valor = dataBot.GetValor(valorTime);
				botSection.SetupValue(valor, valorTime.ToString());
			}
		}
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
	}

	/// <summary>
	/// Does the reverse of AddLeagueBots. For example, key "3600" with value 12 becomes
	/// bot.Add(3600, 12). A key that is not an integer makes int.Parse throw a FormatException.
	/// </summary>
	private static List<ZGDfiLeagueBot> GetProfileDataBots()
	{
		List<ZGDfiLeagueBot> ret = new List<ZGDfiLeagueBot>();
		ZSection leagueSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueSection;
		foreach (string botName in leagueSection.allKeys)
		{
			ZSection botSection = leagueSection.GetOrSetupSection(botName);
			ZGDfiLeagueBot bot = new ZGDfiLeagueBot(botName);
			foreach (string key in botSection.allKeys)
			{
				int time = int.Parse(key);
				int valor = botSection.GetValue<int>(key);
				bot.Add(time, valor);
			}
			ret.Add(bot);
		}

		return ret;
	}

	private void OnLeagueActivatedProcessEnd()
	{
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.CompleteLeague();
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
	}

	/// <summary>
	/// Takes the first band containing the rating. For example, 2500 gives Gold. A negative rating
	/// or int.MaxValue matches no band and falls back to Bronze.
	/// </summary>
	private ZGDfiLeagueNum GetLeagueNum()
	{
		ZGDfiLeagueNum num = ZGDfiLeagueNum.Bronze;
		int rating = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.rating;
		foreach (DataLeagueRating it in _dataLeagueRating)
		{
			if (rating >= it.ratingMin && rating <= it.ratingMax)
			{
				num = it.leagueNum;
				break;
			}
		}

		return num;
	}

	#endregion
}
