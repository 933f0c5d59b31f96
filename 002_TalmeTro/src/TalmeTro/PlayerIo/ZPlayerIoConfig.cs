/*
 * Holds the PlayerIO app id. It is set once in the constructor and read-only after that.
 */
namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoConfig
	{
		private string _appId;
		public string appId {
			get { return _appId; }
		}
		
		public ZPlayerIoConfig(string appId)
		{
			_appId = appId;
		}
	}
}
