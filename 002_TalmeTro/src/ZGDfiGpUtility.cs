using System;
using System.Linq;

using UnityEngine;

using PlayerOutcome = ZGDfiEgContext.PlayerOutcome;

/// <summary>
/// The match reward rules. Free-for-all medals go by frags: a player's place is one more than the
/// number of players with more frags (equal frags share a place), and places 1, 2 and 3 give gold,
/// silver and bronze, any lower place wood. A gold medal is a win.
/// </summary>
internal static class ZGDfiGpUtility {

	/// <summary>
	/// Xp, coins and valor for each medal, Golden to Wooden.
	/// </summary>
	private static readonly int[] _medalXp = { 100, 70, 50, 30 };
	private static readonly int[] _medalCoins = { 100, 70, 50, 30 };
	private static readonly int[] _medalValor = { 30, 20, 10, 0 };

	private const int _killXp = 10;
	private const int _killCoins = 5;
	private const int _killValor = 5;
	private const int _challengeFragCoins = 10;

	/// <summary>
	/// Elo factor and scale of the rating change between each pair of players.
	/// </summary>
	private const float _ratingFactor = 16f;
	private const float _ratingScale = 400f;

	/// <summary>
	/// A win adds one to winCountDuringDay; the first win of the day (count 0 before) is marked for
	/// the first-win xp reward.
	/// </summary>
	public static void CalculateFfaMedalsAndWins(PlayerOutcome[] outcomes) {
		foreach (var outcome in outcomes) {
			var place = outcomes.Count(x => x.frags > outcome.frags);
			outcome.medal = (ZGDfiEgContext.Medal)Math.Min(place, (int)ZGDfiEgContext.Medal.Wooden);

			if (outcome.medal == ZGDfiEgContext.Medal.Golden) {
				outcome.isFirstWinOfDay = outcome.winCountDuringDay == 0;
				outcome.winCountDuringDay++;
			}
		}
	}

	/// <summary>
	/// Each pair of players counts as a game won by the one with more frags (a draw when equal).
	/// </summary>
	public static void CalculateFfaDeltaRating(PlayerOutcome[] outcomes) {
		foreach (var outcome in outcomes) {
			var delta = 0f;
			foreach (var other in outcomes) {
				if (other != outcome) {
					var score = outcome.frags > other.frags ? 1f : (outcome.frags == other.frags ? 0.5f : 0f);
					var expected = 1f / (1f + Mathf.Pow(10f, (other.rating - outcome.rating) / _ratingScale));
					delta += _ratingFactor * (score - expected);
				}
			}
			outcome.deltaRating = Mathf.RoundToInt(delta);
		}
	}

	/// <summary>
	/// Medal and kills xp plus the bonus xp picked up, times the xp multiplier, plus the first-win
	/// reward.
	/// </summary>
	public static void CalculateFfaDeltaXp(PlayerOutcome[] outcomes) {
		foreach (var outcome in outcomes) {
			var xp = (_medalXp[(int)outcome.medal] + _killXp * outcome.kills + outcome.bonusXp) * outcome.xpMultiplier;
			outcome.deltaXp = Mathf.RoundToInt(xp);

			if (outcome.isFirstWinOfDay) {
				outcome.deltaXp += TalmeTro.ZConst.firstWinOfDayXpReward;
			}
		}
	}

	/// <summary>
	/// Medal and kills coins plus the bonus coins picked up. Doubling for a double-coin profile is
	/// left to the reward screen.
	/// </summary>
	public static void CalculateFfaDeltaCoins(PlayerOutcome[] outcomes) {
		foreach (var outcome in outcomes) {
			outcome.deltaCoins = Mathf.RoundToInt(_medalCoins[(int)outcome.medal] + _killCoins * outcome.kills + outcome.bonusCoin);
		}
	}

	/// <summary>
	/// Valor only grows.
	/// </summary>
	public static void CalculateValorDelta(PlayerOutcome[] outcomes) {
		foreach (var outcome in outcomes) {
			outcome.deltaValor = _medalValor[(int)outcome.medal] + _killValor * outcome.kills;
		}
	}

	public static int CalculateChallengeDeltaCoins(int frags) {
		return _challengeFragCoins * Math.Max(frags, 0);
	}
}
