/*
 * Answer for jobs that return a single BigDB object; dbObject is null in the error and forced
 * answers that the load jobs build.
 */
using JalriNor;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbAns : ZPlayerIoAns
	{
		private DatabaseObject _dbObject;

		//A

		public ZPlayerIoJobDbAns(DatabaseObject dbObject, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
		{
			_dbObject = dbObject;
		}

		//P

		public DatabaseObject dbObject
		{
			get
			{
				return _dbObject;
			}
		}
	}
}
