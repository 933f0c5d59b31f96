/*
 * Adds the DatabaseObject to a job answer. It is null when the load job failed or was
 * force-fetched.
 */
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbAns: ZPlayerIoAns
	{
		private DatabaseObject _dbObject;
		public DatabaseObject dbObject {
			get { return _dbObject; }
		}
		
		public ZPlayerIoJobDbAns(DatabaseObject dbObject, ZPlayerIoAnsCode code, PlayerIOError error): base(code, error)
		{
			_dbObject = dbObject;
		}
	}
}
