using JalriNor.Model;

namespace JalriNor.Logic
{
	/// <summary>
	/// Represents a stat keeper.
	/// </summary>
	public interface ZIStatKeeper
	{
		/// <summary>
		/// Returns a smart float for the key; behaviour for an unknown key is up to the
		/// implementation.
		/// </summary>
		ZSmartFloat GetStat(string statKey);
	}
}
