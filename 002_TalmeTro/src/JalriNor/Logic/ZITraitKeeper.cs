/*
 * Declares a lookup that returns a ZSmartFloat trait for a string key.
 */
using JalriNor.Model;

namespace JalriNor.Logic
{
	public interface ZITraitKeeper
	{
		ZSmartFloat GetTrait( string traitKey);
	}
}
