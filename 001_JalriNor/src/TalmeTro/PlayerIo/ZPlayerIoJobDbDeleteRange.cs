/*
 * Deletes the objects in a table whose index values fall in a range, sending one DeleteRange call
 * when the job executes and answering with just a code. indexPath holds fixed values for the
 * leading properties of a multi-property index, and start and stop bound the next property. Error
 * answers carry the mapped code and the error.
 */
using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
	/// <summary>
	/// DBから範囲指定で削除するジョブ
	/// </summary>
	public class ZPlayerIoJobDbDeleteRange : ZPlayerIoJobRival<ZPlayerIoAns>
	{
		//A
		private Client _client;
		private string _tableKey;
		private string _indexKey;
		private object[] _indexPath;
		private object _start;
		private object _stop;
		
		public ZPlayerIoJobDbDeleteRange(Client client, string tableKey, string indexKey, object[] indexPath, object start, object stop) : base()
		{
			_client = client;
			_tableKey = tableKey;
			_indexKey = indexKey;
			_indexPath = indexPath;
			_start = start;
			_stop = stop;
		}
		
		protected override void DoExecute()
		{
			_client.BigDB.DeleteRange(_tableKey, _indexKey, _indexPath, _start, _stop, OnSuccess, OnError);
		}
		
		
		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringQu)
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
