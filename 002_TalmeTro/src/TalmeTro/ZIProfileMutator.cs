/*
 * Declares a single operation that is applied to a given ZProfile and returns nothing.
 */
namespace TalmeTro
{
	internal interface ZIProfileMutator
	{
		void Mutate( TalmeTro.ZProfile profile);
	}
}
