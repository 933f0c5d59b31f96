/*
 * Loads several objects from one table in one BigDB.LoadKeys call and returns them in a dictionary
 * keyed by the requested keys. Success gives an Ok answer with that dictionary. An error gives a
 * null dictionary with the mapped code, and a forced fetch gives an empty dictionary.
 */
using System.Collections.Generic;
using JalriNor;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{

	public class ZPlayerIoJobDbLoadKeys: ZPlayerIoJobRival<ZPlayerIoJobDbLoadKeys.Ans>
	{
		public class Ans: ZPlayerIoAns
		{
			private IDictionary<string, DatabaseObject> _dbObjects;
			public IDictionary<string, DatabaseObject> dbObjects {
				get { return _dbObjects; }
			}
			
			public Ans(IDictionary<string, DatabaseObject> dbObjects, ZPlayerIoAnsCode code, PlayerIOError error): base(code, error)
			{
				_dbObjects = dbObjects;
			}
		}

		private Client _client;
		private string _tableKey;
		private string[] _keys;
		
		public ZPlayerIoJobDbLoadKeys(Client client,
		                                string tableKey,
		                                params string[] keys
		                             )
		{
			_client = client;
			_tableKey = tableKey;
			_keys = keys;
		}

		protected override void DoExecute()
		{
			_client.BigDB.LoadKeys(_tableKey, _keys, OnSuccessLoad, OnError);
		}

		/// <summary>
		/// A forced answer has an empty dictionary, but an error answer has null, so callers must
		/// check success before reading dbObjects.
		/// </summary>
		protected override void DoForceFetch (ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
		{
			IDictionary<string, DatabaseObject> dbObjects = new Dictionary<string, DatabaseObject>();
			outAns = new Ans(dbObjects, ansCode, null);
		}

		#region PlayerIO Callback
		/// <summary>
		/// Results are paired with keys by position: keys ["a","b"] give { a: dbObjects[0], b:
		/// dbObjects[1] }. This needs dbObjects to have at least as many entries as _keys. A key
		/// requested twice makes Dictionary.Add throw an ArgumentException before TryFetch runs.
		/// </summary>
		private void OnSuccessLoad(DatabaseObject[] dbObjects)
		{
			IDictionary<string, DatabaseObject> dict = new Dictionary<string, DatabaseObject>();
			for (int i = 0; i < _keys.Length; i++) {
				dict.Add(_keys[i], dbObjects[i]);
			}
			TryFetch(new Ans(dict, ZPlayerIoAnsCode.Ok, null));
		}
		private void OnError(PlayerIOError error)
		{
			TryFetch(
				new Ans(null, 
				                ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error),error)
				);
		}
		#endregion
	}
}
