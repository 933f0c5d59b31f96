/// <summary>
/// League tiers listed in order from Bronze up to Platinum.
/// </summary>
public enum SyviLiaLeagueNum
{
 Bronze,
 Silver,
 Gold,
 Platinum
}
