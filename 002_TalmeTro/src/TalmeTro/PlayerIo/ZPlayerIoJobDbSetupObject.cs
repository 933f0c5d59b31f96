/*
 * Loads or creates one BigDB object, lets a callback change it, then saves it, all inside one
 * parallel job. DoBegin starts CoSetupObject as a fiber on ZScheduleManager. The fiber begins its
 * child jobs directly, and checks once per frame whether each has been fetched. The final answer
 * is the failed load answer or the save answer.
 */
using System.Collections;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbSetupObject: ZPlayerIoJobParallel<ZPlayerIoAns>
	{
		private Client _client;
		private string _tableKey;
		private string _objectKey;
		private System.Action<DatabaseObject> _funcSetup;
		
		public ZPlayerIoJobDbSetupObject(Client client,
		                                string tableKey,
		                                string objectKey,
		                                System.Action<DatabaseObject> funcSetup
		                             )
		{
			_client = client;
			_tableKey = tableKey;
			_objectKey = objectKey;
			_funcSetup = funcSetup;
		}

		protected override void DoBegin()
		{
			// CoSetupObject is passed again in DoForceFetch to stop this same fiber.
			ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoSetupObject, null);
		}

		protected override void DoForceFetch (ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringJob)
		{
			// Ending the fiber first stops it from calling Fetch later with a second answer.
			ZScriptEgoist<ZScheduleManager>.sharedInstance.EndFiber(CoSetupObject);
			outAns = new ZPlayerIoAns(ansCode, null);
		}
		
		//
		// MARK: - Coroutine implementations
		//
		private IEnumerator CoSetupObject(object param)
		{
			ZPlayerIoJobDbLoadOrCreate jobLoadObject = new ZPlayerIoJobDbLoadOrCreate(_client, _tableKey, _objectKey);
			jobLoadObject.Begin();
			while (!jobLoadObject.isFetched) { yield return null; }
			
			if (!jobLoadObject.isSuccessful) {
				// The load answer is passed on as is. Its dbObject is dropped because this job's
				// answer type is ZPlayerIoAns.
				Fetch(jobLoadObject.ans);
			} else {
				DatabaseObject dbObject = jobLoadObject.ans.dbObject;
				// _funcSetup runs only after a successful load, and it changes the object in place
				// before it is saved.
				_funcSetup(dbObject);
				ZPlayerIoJobDbSaveObject jobSaveObject = new ZPlayerIoJobDbSaveObject(dbObject);
				jobSaveObject.Begin();
				while (!jobSaveObject.isFetched) { yield return null; }
				Fetch(jobSaveObject.ans);
			}
		}
	}
}
