/// <summary>
/// Holds one league entry: id, name and valor fixed at construction, plus a position and premium
/// reward that stay 0 until SetPositionAndReward sets both. ToString writes all five values on one
/// line.
/// </summary>
public class DataLeaguePlayer
{
    private readonly string _playerId;
    private readonly string _playerName;
    private readonly int _valor;

    private int _rewardPremium;
    private int _position;

    public DataLeaguePlayer(string playerId, string playerName, int valor)
    {
        _playerId = playerId;
        _playerName = playerName;

        _valor = valor;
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

    public int valor
    {
        get
        {
            return _valor;
        }
    }

    public int rewardPremium
    {
        get
        {
            return _rewardPremium;
        }
    }

    public int position
    {
        get
        {
            return _position;
        }
    }

    /// <summary>
    /// Sets both values in one call, and neither has a setter of its own, so a caller changing one
    /// must pass the other's current value.
    /// </summary>
    public void SetPositionAndReward(int position, int reward)
    {
        _position = position;
        _rewardPremium = reward;
    }

    public override string ToString()
    {
        return string.Format("friend id:{0} name: {1} valor: {2} rewardPremium: {3} position: {4}", playerId, playerName, valor, rewardPremium, position);
    }
}
