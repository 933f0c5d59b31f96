/*
 * Saves the pending changes of an object already obtained from BigDB, such as one from the load or
 * load-or-create jobs, and answers Ok or the mapped error code.
 */
using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobDbSaveObject : ZPlayerIoJobRival<ZPlayerIoAns>
	{
	    //A
	    private DatabaseObject _dbObject;
	    
	    public ZPlayerIoJobDbSaveObject(DatabaseObject dbObject) : base()
	    {
	        // The object is held by reference, so changes made to it after construction but before
	        // the job executes are included in the save.
	        _dbObject = dbObject;
	    }

		protected override void DoExecute()
		{
	        _dbObject.Save(OnSuccess, OnError);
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
