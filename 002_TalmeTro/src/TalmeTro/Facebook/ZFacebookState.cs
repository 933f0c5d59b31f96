/*
 * Lists the connection states Disconnected, Detecting and Connected, with values from 0 to 2.
 */
namespace TalmeTro.Facebook
{
	public enum ZFacebookState
	{
		Disconnected,
		Detecting,
		Connected
	}
}
