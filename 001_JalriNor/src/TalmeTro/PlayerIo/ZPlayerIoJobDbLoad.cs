/*
 * Loads one object by table and key through BigDB.Load and wraps it in a ZPlayerIoJobDbAns. Error
 * and forced answers carry a null object, and callers such as the app settings job also check for
 * null on success before reading any fields.
 */
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	/// <summary>
	/// DBロードジョブ
	/// </summary>
	public class ZPlayerIoJobDbLoad : ZPlayerIoJobRival<ZPlayerIoJobDbAns>
	{
		//A
		private Client _client;
		private string _tableKey;
		private string _objectKey;
		
		public ZPlayerIoJobDbLoad(Client client, string tableKey, string objectKey) : base()
		{
			_client = client;
			_tableKey = tableKey;
			_objectKey = objectKey;
		}

		protected override void DoExecute()
		{
			_client.BigDB.Load(_tableKey, _objectKey, OnSuccess, OnError);
		}

		
		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoJobDbAns outAns, ref JalriNor.ZIJob restoringQu)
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
