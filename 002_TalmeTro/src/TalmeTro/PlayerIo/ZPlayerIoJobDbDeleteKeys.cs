/*
 * Deletes the given object keys from one BigDB table as a rival job. DoExecute starts
 * BigDB.DeleteKeys. On success the answer is Ok, and on error the code is mapped by
 * ZPlayerIoAnsCodeUtility and the error is kept. DoForceFetch ends the job with the given code and
 * no error.
 */
using JalriNor;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbDeleteKeys: ZPlayerIoJobRival<ZPlayerIoAns>
	{
		private Client _client;
		private string _tableKey;
		private string[] _objectKeys;
		
/// <summary>
/// params lets callers list the keys directly. All of them go to BigDB in one DeleteKeys call.
/// </summary>
public ZPlayerIoJobDbDeleteKeys(Client client,
		                                string tableKey,
		                                params string[] objectKeys
		                             )
		{
			_client = client;
			_tableKey = tableKey;
			_objectKeys = objectKeys;
		}
		
		protected override void DoExecute()
		{
			_client.BigDB.DeleteKeys(_tableKey, _objectKeys, OnSuccess, OnError);
		}
		protected override void DoForceFetch (ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringJob)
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
