using JalriNor.Model;


/// <summary>
/// Two lookups by stat key, GetStat and TryGetStat, both returning a ZSmartFloat.
/// </summary>
public interface SyviLiaIStatKeeper
{
 ZSmartFloat GetStat(string statKey);
 ZSmartFloat TryGetStat(string statKey);
}
