/*
 * Saves an already loaded DatabaseObject through its own Save call as a rival job, so no Client is
 * needed. Success answers Ok, and an error answers with the mapped code and the error.
 */
using JalriNor;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbSaveObject: ZPlayerIoJobRival<ZPlayerIoAns>
	{
		private DatabaseObject _dbObject;
		
		public ZPlayerIoJobDbSaveObject(DatabaseObject dbObject)
		{
			_dbObject = dbObject;
		}

		protected override void DoExecute()
		{
			_dbObject.Save(OnSuccess, OnError);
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
