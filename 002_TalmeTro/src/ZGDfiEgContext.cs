using NorroRel;

/// <summary>
/// What a finished match hands to the end-game flow: the mode, its outcome definition and the
/// game config the match was played with.
/// </summary>
public class ZGDfiEgContext
{
	public enum Medal
	{
		Golden,
		Silver,
		Bronze,
		Wooden
	}

	/// <summary>
	/// The mode types, as compared against modeType.
	/// </summary>
	public static class ModeType
	{
		public const ZGpModeType Ffa = ZGpModeType.Ffa;
	}

	/// <summary>
	/// One player's result. Public fields only, so ZPhotonUtility can serialize it.
	/// </summary>
	public class PlayerOutcome
	{
		public int slotIndex;
		public string playerId;
		public string playerName;
		public ZCharacterType characterType;
		public int frags;
		public int kills;
		public int deaths;
		public int rating;
		public int deltaRating;
		public int valor;
		public int deltaValor;
		public int deltaXp;
		public int deltaCoins;
		public Medal medal;
		public bool isConnected;
		public float bonusCoin;
		public float bonusXp;
		public int bonusesCount;
		public float xpMultiplier;
		public int winCountDuringDay;
		public bool isFirstWinOfDay;
	}

	/// <summary>
	/// Free-for-all outcome. The parameterless constructor and public fields are for
	/// ZPhotonUtility.LazySerialize/LazyDeserialize.
	/// </summary>
	public class FfaDef
	{
		public PlayerOutcome[] outcomes;
		public int selfOutcomeIndex;

		public FfaDef()
		{
		}

		public FfaDef(PlayerOutcome[] outcomes, int selfOutcomeIndex)
		{
			this.outcomes = outcomes;
			this.selfOutcomeIndex = selfOutcomeIndex;
		}

		public PlayerOutcome selfOutcome
		{
			get { return outcomes[selfOutcomeIndex]; }
		}
	}

	public class ChallengeDef
	{
		public int fragsCount;
		public int deltaCoins;

		public ChallengeDef(int fragsCount, int deltaCoins)
		{
			this.fragsCount = fragsCount;
			this.deltaCoins = deltaCoins;
		}
	}

	readonly ZGpModeType _modeType;
	readonly object _modeDef;
	readonly ZGpConfig _gpConfig;

	public ZGDfiEgContext(ZGpModeType modeType, object modeDef, ZGpConfig gpConfig)
	{
		_modeType = modeType;
		_modeDef = modeDef;
		_gpConfig = gpConfig;
	}

	public ZGpModeType modeType
	{
		get { return _modeType; }
	}

	public object modeDef
	{
		get { return _modeDef; }
	}

	public ZGpConfig gpConfig
	{
		get { return _gpConfig; }
	}

	/// <summary>
	/// Null for every mode but Ffa (see ZGDfiEgUtility).
	/// </summary>
	public PlayerOutcome GetSelfOutcome()
	{
		return ZGDfiEgUtility.GetSelfOutcome(this);
	}
}
