/*
 * Loads one object by key from a BigDB table as a rival job. The success callback wraps the
 * DatabaseObject in an Ok answer. The error callback returns a null object with the mapped code
 * and the error. A forced fetch also returns a null object.
 */
using JalriNor;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbLoad: ZPlayerIoJobRival<ZPlayerIoJobDbAns>
	{
		private Client _client;
		private string _tableKey;
		private string _objectKey;
		
		public ZPlayerIoJobDbLoad(Client client,
			                                string tableKey,
			                                string objectKey
			                             )
		{
			_client = client;
			_tableKey = tableKey;
			_objectKey = objectKey;
		}

		protected override void DoExecute()
		{
			_client.BigDB.Load(_tableKey, _objectKey, OnSuccess, OnError);
		}

		/// <summary>
		/// Callers must not read dbObject unless the answer is successful, because forced and
		/// failed answers carry null.
		/// </summary>
		protected override void DoForceFetch (ZPlayerIoAnsCode ansCode, out ZPlayerIoJobDbAns outAns, ref ZIJob restoringQu)
		{
			outAns = new ZPlayerIoJobDbAns(null, ansCode, null);
		}
		
		#region PlayerIO Callback
		private void OnSuccess(DatabaseObject dbObject)
		{
			TryFetch(new ZPlayerIoJobDbAns(dbObject, ZPlayerIoAnsCode.Ok, null));
		}
		private void OnError(PlayerIOError error)
		{
			TryFetch(
				new ZPlayerIoJobDbAns(null, 
				                ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error)
				   ,error)
				);
		}
		#endregion
	}
}
