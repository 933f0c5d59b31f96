/*
 * Looks up a stat value by key, in both a Get form and a TryGet form.
 */
using JalriNor.Model;


public interface ZGDfiIStatKeeper
{
 ZSmartFloat GetStat(string statKey);
 ZSmartFloat TryGetStat(string statKey);
}
