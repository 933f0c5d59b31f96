/*
 * Deletes the objects with the given keys from one BigDB table and reports only Ok or a mapped
 * error code. The keys are taken as a params array at construction and sent together in a single
 * DeleteKeys call when the job executes.
 */
using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
	/// <summary>
	/// DBからキー指定で削除するジョブ
	/// </summary>
	public class ZPlayerIoJobDbDeleteKeys : ZPlayerIoJobRival<ZPlayerIoAns>
	{
		//A
		private Client _client;
		private string _tableKey;
		private string[] _objectKeys;
		
		public ZPlayerIoJobDbDeleteKeys(Client client, string tableKey, params string[] objectKeys) : base()
		{
			_client = client;
			_tableKey = tableKey;
			_objectKeys = objectKeys;
		}
		
		protected override void DoExecute()
		{
			_client.BigDB.DeleteKeys(_tableKey, _objectKeys, OnSuccess, OnError);
		}
		
		
		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringJob)
		{
			outAns = new ZPlayerIoAns(ansCode, null);
		}

		//F
		
		private void OnSuccess()
		{
			TryFetch(new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null));
		}
		
		private void OnError(PlayerIOError error)
		{
			TryFetch(new ZPlayerIoAns(ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error), error));
		}
	}
}
