/*
 * Loads the objects in a BigDB index range as a rival job, returning at most limit of them in a
 * nested Ans. The stored arguments go unchanged to BigDB.LoadRange. Success gives the returned
 * array, an error gives null, and a forced fetch gives an empty array.
 */
using JalriNor;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbLoadRange: ZPlayerIoJobRival<ZPlayerIoJobDbLoadRange.Ans>
	{
		public class Ans: ZPlayerIoAns
		{
			private DatabaseObject[] _dbObjects;
			public DatabaseObject[] dbObjects {
				get { return _dbObjects; }
			}
			
			/// <summary>
			/// dbObjects is null after an error but an empty array after a forced fetch.
			/// </summary>
			public Ans(DatabaseObject[] dbObjects, ZPlayerIoAnsCode code, PlayerIOError error): base(code, error)
			{
				_dbObjects = dbObjects;
			}
		}
		
		private Client _client;
		#region Args
		private string _tableKey;
		private string _indexKey;
		private object[] _indexPath;
		private object _start;
		private object _stop;
		/// <summary>
		/// The most objects LoadRange returns for this range.
		/// </summary>
		private int _limit;
		
		#endregion
		
		public ZPlayerIoJobDbLoadRange(Client client, string tableKey, string indexKey, object[] indexPath, object start, object stop, int limit)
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

		protected override void DoForceFetch (ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
		{
			DatabaseObject[] objs = new DatabaseObject[0];
			outAns = new Ans(objs, ansCode, null);
		}

		#region PlayerIO Callback
		private void OnSuccessLoad(DatabaseObject[] dbObjects)
		{
			TryFetch(new Ans(dbObjects, ZPlayerIoAnsCode.Ok, null));
		}
		private void OnError(PlayerIOError error)
		{
			TryFetch(
				new Ans(null, 
				                ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error)
				   ,error)
				);
		}
		#endregion
	}
}
