/*
 * Lists the media Local, Network and PseudoNetwork, with values from 0 to 2.
 */
namespace NorroRel
{
	public enum ZMediumType
	{
		Local,
		Network,
		PseudoNetwork
	}
}
