/*
 * Loads one object by table and key, with BigDB creating an empty object under that key when none
 * exists, and wraps it in a ZPlayerIoJobDbAns. Unlike the plain load job, a successful answer here
 * has an object that can be written to and saved. Error and forced answers carry null.
 */
using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
	/// <summary>
	/// DBロードジョブ
	/// </summary>
	public class ZPlayerIoJobDbLoadOrCreate : ZPlayerIoJobRival<ZPlayerIoJobDbAns>
	{
		//A
		private Client _client;
		private string _tableKey;
		private string _objectKey;
		
		public ZPlayerIoJobDbLoadOrCreate(Client client, string tableKey, string objectKey) : base()
		{
			_client = client;
			_tableKey = tableKey;
			_objectKey = objectKey;
		}

		protected override void DoExecute()
		{
			_client.BigDB.LoadOrCreate(_tableKey, _objectKey, OnSuccess, OnError);
		}

		
		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoJobDbAns outAns, ref ZIJob restoringJob)
		{
			outAns = new ZPlayerIoJobDbAns(null, ansCode, null);
		}

		//F
		
		private void OnSuccess(DatabaseObject dbObject)
		{
			TryFetch(new ZPlayerIoJobDbAns(dbObject, ZPlayerIoAnsCode.Ok, null));
		}
		
		private void OnError(PlayerIOError error)
		{
			TryFetch(new ZPlayerIoJobDbAns(null, ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error), error));
		}
		
	}
}
