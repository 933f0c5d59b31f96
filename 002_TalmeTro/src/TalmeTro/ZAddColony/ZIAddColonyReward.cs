/*
 * Declares a reward callback that receives a reward name and an amount.
 */
namespace TalmeTro.ZAddColony
{
	internal interface ZIAddColonyReward
	{
		void HandReward( string name, float amount);
	}
}
