/*
 * Loads up to limit objects from a table through an index range and returns them as an array.
 * indexPath fixes the leading properties of the index, and start and stop bound the next one. The
 * constructor arguments go to the server unchanged in one LoadRange call.
 */
using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
	/// <summary>
	/// DBロードジョブ
	/// </summary>
	public class ZPlayerIoJobDbLoadRange : ZPlayerIoJobRival<ZPlayerIoJobDbLoadRange.Ans>
	{
		public class Ans : ZPlayerIoAns
		{
			private DatabaseObject[] _dbObjects;
			
			public Ans(DatabaseObject[] dbObjects, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
			{
				_dbObjects = dbObjects;
			}

            public DatabaseObject[] dbObjects
			{
				get
				{
					return _dbObjects;
				}
			}
		}
		//A
		private Client _client;
		private string _tableKey;
		private string _indexKey;
		private object[] _indexPath;
		private object _start;
		private object _stop;
		private int _limit;
		
		public ZPlayerIoJobDbLoadRange(Client client, string tableKey, string indexKey, object[] indexPath, object start, object stop, int limit) : base()
		{
			_client = client;
			_tableKey = tableKey;
			_indexKey = indexKey;
			_indexPath = indexPath;
			_start = start;
			_stop = stop;
			_limit = limit;
		}
		
		protected override void DoExecute()
		{
			_client.BigDB.LoadRange(_tableKey, _indexKey, _indexPath, _start, _stop, _limit, OnSuccessLoad, OnError);
		}
		
		
		/// <summary>
		/// A forced finish returns an empty array while an error returns null, so callers must
		/// check the code before iterating dbObjects, not only test the array for length.
		/// </summary>
		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
		{
			DatabaseObject[] dbObjects = new DatabaseObject[0];
            outAns = new Ans(dbObjects, ansCode, null);
		}

		//F
		
		private void OnSuccessLoad(DatabaseObject[] dbObjects)
		{
			TryFetch(new Ans(dbObjects, ZPlayerIoAnsCode.Ok, null));
		}
		
		private void OnError(PlayerIOError error)
		{
			TryFetch(new Ans(null, ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error), error));
		}
		
	}
}
