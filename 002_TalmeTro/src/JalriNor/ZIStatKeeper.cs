/*
 * Declares looking up ZSmartFloat stats by string key, in two forms.
 */
using UnityEngine;

namespace JalriNor
{
	public interface ZIStatKeeper
	{
		JalriNor.Model.ZSmartFloat GetStat(string statKey);
		JalriNor.Model.ZSmartFloat TryGetStat(string statKey);
	}
}
