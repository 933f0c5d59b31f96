/*
 * Scheduling adds the job to the manager's rival queue along with Execute; when the queue invokes
 * Execute, the job marks itself executed and then runs the subclass's DoExecute.
 */
namespace TalmeTro.PlayerIo
{
    public abstract class ZPlayerIoJobRival<TAns> : ZPlayerIoJob<TAns>, ZIPlayerIoQuRival
        where TAns : ZPlayerIoAns
    {
        //Fields

        private bool _isExecuted = false;

        //Query

        protected bool isExecuted
        {
            get {  return _isExecuted; }
        }

        //Virtual

        protected virtual void DoExecute()
        {
        }

        //Implement ZPlayerIoJob<TAns>

        protected override void DoSchedule()
        {
            playerIoManager.ScheduleRivalJob(this, Execute);
        }

        //Callbacks

        private void Execute()
        {
            _isExecuted = true;
            DoExecute();
        }
    }
}
