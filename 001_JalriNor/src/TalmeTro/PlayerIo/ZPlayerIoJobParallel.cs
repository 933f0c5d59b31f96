/*
 * Scheduling adds the job to the manager's parallel container instead of its rival queue.
 */
namespace TalmeTro.PlayerIo
{
    public abstract class ZPlayerIoJobParallel<TAns> : ZPlayerIoJob<TAns>, ZIPlayerIoJobParallel
        where TAns : ZPlayerIoAns
    {
        //Implement ZPlayerIoJob<TAns>

        protected override void DoSchedule()
        {
            playerIoManager.ScheduleParallelJob(this);
        }
    }
}
