/*
 * Deletes every object in a BigDB index range as a rival job. The stored arguments go unchanged to
 * BigDB.DeleteRange. Success gives an Ok answer, an error gives the mapped code with the error
 * attached, and a forced fetch gives the supplied code with no error.
 */
using JalriNor;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbDeleteRange: ZPlayerIoJobRival<ZPlayerIoAns>
	{
		private Client _client;
		#region Args
		private string _tableKey;
		private string _indexKey;
		private object[] _indexPath;
		private object _start;
		private object _stop;
		
		#endregion
		
		/// <summary>
		/// indexKey is an index name such as the ZPlayerIoKey index constants. start and stop bound
		/// the range on that index under indexPath.
		/// </summary>
		public ZPlayerIoJobDbDeleteRange(Client client, string tableKey, string indexKey, object[] indexPath, object start, object stop)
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

		protected override void DoForceFetch (ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringQu)
		{
			outAns = new ZPlayerIoAns(ansCode, null);
		}

		#region PlayerIO Callback
		private void OnSuccess()
		{
			TryFetch(new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null));
		}
		private void OnError(PlayerIOError error)
		{
			TryFetch(
				new ZPlayerIoAns(
					ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error)
				    , error)
				);
		}
		#endregion
	}
}
