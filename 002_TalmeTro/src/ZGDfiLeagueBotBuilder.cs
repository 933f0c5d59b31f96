/*
 * Generates the 19 computer opponents of a league, each with a simulated match history. GetBots
 * gets a unique name per bot, and GetBot draws a bot type from the league's weight table. Each
 * non-inactive bot then gets sessions of matches, starting at a random time and running until the
 * league duration, with the gap between sessions set by its type. All times are offsets in
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor;

public class ZGDfiLeagueBotBuilder
{
    private const int _matchesPerSessionMax = 8; //max numbers matches in a session
    private const int _matchInterval = 4 * 60; //interval between the matches in a session
    private const int _valorMin = 13;
    private const int _valorMax = 68;
    private const int _startPeriodMin = 4 * 60;
    private const int _startPeriodMax = 60 * 60;

    private readonly List<string> _names = new List<string>();
    /// <summary>
    /// Chance that the match at each index of a session is played. TryAddSessionMatches ends the
    /// session at the first miss, so the falling values from 0.99 to 0.93 make long sessions
    /// progressively less likely.
    /// </summary>
    private readonly Dictionary<int, float> _matchRealInfo = new Dictionary<int, float>();
    /// <summary>
    /// For each bot type, a generator of the gap between sessions: Strong 2 to 4 hours, Normal 4 to
    /// 8, Weak 8 to 16. Inactive bots never use it because GetBot skips them.
    /// </summary>
    private readonly Dictionary<BotType, Func<int>> _sessionIntervalInfo = new Dictionary<BotType, Func<int>>();
    /// <summary>
    /// For each league, bot type weights passed to ZMath.RandomValue. Each league's four values sum
    /// to 1.0, and higher leagues lean toward Strong.
    /// </summary>
    private readonly Dictionary<ZGDfiLeagueNum, Dictionary<BotType, float>> _botPer = new Dictionary<ZGDfiLeagueNum, Dictionary<BotType, float>>();

    public ZGDfiLeagueBotBuilder()
    {
        _names = GetBotNames();

        _matchRealInfo.Add(0, 1.0f); //match 1st 
        _matchRealInfo.Add(1, 0.99f); //match 2nd 
        _matchRealInfo.Add(2, 0.98f); //match 3rd 
        _matchRealInfo.Add(3, 0.97f); //match 4th 
        _matchRealInfo.Add(4, 0.96f); //match 5th 
        _matchRealInfo.Add(5, 0.95f); //match 6th 
        _matchRealInfo.Add(6, 0.94f); //match 7th 
        _matchRealInfo.Add(7, 0.93f); //match 8th 

        _sessionIntervalInfo.Add(BotType.Strong, () => GetSessionTimeStan(1));
        _sessionIntervalInfo.Add(BotType.Normal, () => GetSessionTimeStan(2));
        _sessionIntervalInfo.Add(BotType.Weak, () => GetSessionTimeStan(4));
        _sessionIntervalInfo.Add(BotType.Inactive, () => GetSessionTimeStan(0));

        var botPerBronze = new Dictionary<BotType, float>();
        botPerBronze.Add(BotType.Strong, 0.2f);
        botPerBronze.Add(BotType.Normal, 0.2f);
        botPerBronze.Add(BotType.Weak, 0.57f);
        botPerBronze.Add(BotType.Inactive, 0.03f);
        _botPer.Add(ZGDfiLeagueNum.Bronze, botPerBronze);

        var botPerSilver = new Dictionary<BotType, float>();
        botPerSilver.Add(BotType.Strong, 0.2f);
        botPerSilver.Add(BotType.Normal, 0.57f);
        botPerSilver.Add(BotType.Weak, 0.2f);
        botPerSilver.Add(BotType.Inactive, 0.03f);
        _botPer.Add(ZGDfiLeagueNum.Silver, botPerSilver);

        var botPerGold = new Dictionary<BotType, float>();
        botPerGold.Add(BotType.Strong, 0.57f);
        botPerGold.Add(BotType.Normal, 0.2f);
        botPerGold.Add(BotType.Weak, 0.2f);
        botPerGold.Add(BotType.Inactive, 0.03f);
        _botPer.Add(ZGDfiLeagueNum.Gold, botPerGold);

        var botPerPlatinum = new Dictionary<BotType, float>();
        botPerPlatinum.Add(BotType.Strong, 0.77f);
        botPerPlatinum.Add(BotType.Normal, 0.1f);
        botPerPlatinum.Add(BotType.Weak, 0.1f);
        botPerPlatinum.Add(BotType.Inactive, 0.03f);
        _botPer.Add(ZGDfiLeagueNum.Platinum, botPerPlatinum);
    }

    public List<ZGDfiLeagueBot> GetBots(ZGDfiLeagueNum leagueNum, int leagueTime)
    {
        var bots = new List<ZGDfiLeagueBot>();

        const int botsCount = 19;
        for (int i = 0; i < botsCount; i++)
        {
            var name = ZGDfiLeagueBotNameBuilder.GetName(bots);

            var bot = GetBot(leagueNum, name, leagueTime);
            bots.Add(bot);
        }

        return bots;
    }

    private ZGDfiLeagueBot GetBot(ZGDfiLeagueNum leagueNum, string name, int durationLeague)
    {
        var botConfig = _botPer[leagueNum];

        var bot = new ZGDfiLeagueBot(name);
        var botType = ZMath.RandomValue(botConfig);
        // Inactive bots are returned with no matches at all.
        if (botType != BotType.Inactive)
        {
            var sessionTimeSpanStep = _sessionIntervalInfo[botType];

            var matchesData = new Dictionary<int, int>();
            // ReSharper disable once InconsistentNaming
            var nextSessionTimeSpan = ZGDfiMenuUtility.GetRandomValue(_startPeriodMin, _startPeriodMax);

            // Each pass plays a session, then restarts the clock from the latest match so far plus
            // a fresh gap. Example: a Strong bot starting at 600 that plays three matches has them
            // at 600, 840 and 1080; its next session starts at 1080 plus 7200, 10800 or 14400. A
            // gap of at least two hours is longer than a session's 1680-second span, so match
            // times never collide in Dictionary.Add.
            while (nextSessionTimeSpan < durationLeague)
            {
                TryAddSessionMatches(matchesData, nextSessionTimeSpan, durationLeague);

                if (matchesData.Keys.Count > 0)
                {
                    var timeSpanLastMatch = matchesData.Keys.Max();
                    nextSessionTimeSpan = timeSpanLastMatch;
                }

                var forwardTimeSpan = sessionTimeSpanStep();
                nextSessionTimeSpan += forwardTimeSpan;
            }

            foreach (var match in matchesData)
            {
                bot.Add(match.Key, match.Value);
            }
        }

        return bot;
    }

    private void TryAddSessionMatches(Dictionary<int, int> matchesData, int sessionTimeSpan, int durationLeague)
    {
        // Match k lands at sessionTimeSpan plus k times 240. A Fake draw ends the session, while a
        // match past the league end is only skipped.
        for (int matchIndex = 0; matchIndex < _matchesPerSessionMax; matchIndex++)
        {
            var matchRealPer = new Dictionary<MatchType, float>();
            var matchRealChance = _matchRealInfo[matchIndex];
            matchRealPer.Add(MatchType.Real, matchRealChance);
            matchRealPer.Add(MatchType.Fake, 1.0f - matchRealChance);

            var matchType = ZMath.RandomValue(matchRealPer);
            if (matchType == MatchType.Real)
            {
                var valor = ZGDfiMenuUtility.GetRandomValue(_valorMin, _valorMax);
                var matchTimeSpan = sessionTimeSpan + 1 * (matchIndex * _matchInterval);

                if (matchTimeSpan < durationLeague)
                {
                    matchesData.Add(matchTimeSpan, valor);
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Example: 3725 gives h = 1 and m = (3725 - 3600) / 60 = 2, formatted as "h1 m2".
    /// </summary>
    private static string GetTimeSpanFormat(int timeSpan)
    {
        var h = timeSpan / 60 / 60;
        var m = (timeSpan - h * 60 * 60) / 60;
        return string.Format("h{0} m{1}", h, m);
    }

    // ReSharper disable once InconsistentNaming
    private int GetSessionTimeStan(int multiplier)
    {
        // Picks 2, 3 or 4 times the multiplier, weighted 0.2, 0.6 and 0.2, and converts that many
        // hours to seconds. Multiplier 2 yields 14400, 21600 or 28800.
        var data = new Dictionary<int, float>();
        data.Add(2 * multiplier, 0.2f);
        data.Add(3 * multiplier, 0.6f);
        data.Add(4 * multiplier, 0.2f);
        var min = ZMath.RandomValue(data);

        return min * 60 * 60;
    }

    private static List<string> GetBotNames()
    {
        var names = new List<string>();

        for (int i = 0; i < 100; i++)
        {
            names.Add(string.Format("Player_{0}", i));
        }

        return names;
    }

    private enum BotType
    {
        Strong,
        Normal,
        Weak,
        Inactive
    }

    private enum MatchType
    {
        Real,
        Fake
    }
}
