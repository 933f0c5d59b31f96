/*
 * Loads several objects from one table in a single LoadKeys call and returns them in a dictionary
 * keyed by the requested keys. A forced finish yields an empty dictionary but an error yields a
 * null one, so callers must check the code before using dbObjects.
 */
using System.Collections.Generic;
using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
	/// <summary>
    /// DBロードジョブ
    /// </summary>
	public class ZPlayerIoJobDbLoadKeys : ZPlayerIoJobRival<ZPlayerIoJobDbLoadKeys.Ans>
	{
		public class Ans : ZPlayerIoAns
		{
			private IDictionary<string, DatabaseObject> _dbObjects;
			
			public Ans(IDictionary<string, DatabaseObject> dbObjects, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
			{
				_dbObjects = dbObjects;
			}

            public IDictionary<string, DatabaseObject> dbObjects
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
		private string[] _keys;
		
		public ZPlayerIoJobDbLoadKeys(Client client, string tableKey, params string[] keys) : base()
		{
			_client = client;
			_tableKey = tableKey;
			_keys = keys;
		}

		protected override void DoExecute()
		{
			_client.BigDB.LoadKeys(_tableKey, _keys, OnSuccessLoad, OnError);
		}

		
		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
		{
			IDictionary<string, DatabaseObject> dbObjects = new Dictionary<string, DatabaseObject>();
			outAns = new Ans(dbObjects, ansCode, null);
		}

		//F
		
		private void OnSuccessLoad(DatabaseObject[] dbObjects)
		{
			// Pairs results with keys by position, which relies on the result array matching the
			// key array in length and order. For example, keys {"a","b"} with results [x, y] give
			// a→x and b→y. Dictionary.Add throws on a repeated key, so the keys must be distinct.
			IDictionary<string, DatabaseObject> arrayMap = new Dictionary<string, DatabaseObject>();
			for(int i = 0; i < _keys.Length; i++)
			{
				arrayMap.Add(_keys[i], dbObjects[i]);
			}
			TryFetch(new Ans(arrayMap, ZPlayerIoAnsCode.Ok, null));
		}
		
		private void OnError(PlayerIOError error)
		{
			TryFetch(new Ans(null, ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error), error));
		}
		
	}
}
