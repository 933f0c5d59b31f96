/*
 * Holds the PlayerIO application id given at construction, readable but never changed afterwards.
 */
namespace TalmeTro.PlayerIo
{
    public class ZPlayerIoConfig
    {
        string _appId = "";

        //Lifecycle

        public ZPlayerIoConfig(string appId)
        {
            _appId = appId;
        }

        //Properties

        public string appId
        {
            get { return _appId;  }
        }
    }
}
