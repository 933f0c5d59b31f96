/*
 * Lists the job result codes Ok, Error and Cancelled, with values from 0 to 2.
 */
namespace TalmeTro.Facebook
{
	public enum ZFacebookAnsCode
	{
		Ok,
		Error,
		Cancelled
	}
}
