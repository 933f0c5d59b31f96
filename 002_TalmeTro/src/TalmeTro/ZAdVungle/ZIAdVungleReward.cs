/*
 * Declares a reward callback that receives a change in premium amount.
 */
namespace TalmeTro.ZAdVungle
{
	internal interface ZIAdVungleReward
	{
		void HandReward( float deltaPremium);
	}
}
