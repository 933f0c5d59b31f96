/*
 * Base for PlayerIO jobs. Begin hands the job to the shared manager through the subclass's
 * DoSchedule, and the subclass later delivers its answer through Fetch or TryFetch. ForceFetch
 * lets outside code end a job early: the subclass stops its work and builds an answer in
 * DoForceFetch, and InnerFetch then delivers that answer.
 */
using PlayerIOClient;

using JalriNor;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public abstract class ZPlayerIoJob<TAns> : ZJob<TAns>, ZIPlayerIoJob
        where TAns : ZPlayerIoAns
    {
        //Override ZJob

        public override void Begin(ZIJob parentJob)
        {
            // The base runs first so the begun state is set before scheduling; a job that already
            // holds an answer is not scheduled again.
            base.Begin(parentJob);

            if (isFetched == false)
            {
                DoSchedule();
            }
        }

        protected override void Fetch(TAns ans)
        {
            string ansDesc = ans.error != null ? ans.error.ToString() : "OK";
            this.TraceVa("Fetch ans: [{0}]", ansDesc);
            base.Fetch(ans);
        }

        //Property

        protected ZGDfiPlayerIoManager playerIoManager
        {
            get
            {
                return ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance;
            }
        }


        //Method

        protected void TryFetch(TAns ans)
        {
            // An answer that arrives for a job that was never begun is only traced and then
            // dropped.
            if (this.isBegun)
            {
                Fetch(ans);
            }
            else
            {
                string ansDesc = ans.error != null ? ans.error.ToString() : "No description";
                this.TraceVa("Job Na Begun! - " + ToString() + "! Ans: " + ansDesc);
            }
        }

        //Query

        public ZPlayerIoAnsCode ansCode
        {
            get { return ans.code; }
        }

        public PlayerIOError error
        {
            get { return ans.error; }
        }

        public string description
        {
            get { return ans.description; }
        }

        //Abstract

        protected abstract void DoSchedule();

        public override string ToString()
        {
            string name = this.GetType().Name;
            // Removes the first nine characters whatever they are, so the type name must be at
            // least that long; ZPlayerIoJobSequence becomes "JobSequence".
            string nameWithoutPrefix = name.Remove(0, "ZPlayerIo".Length);

            return nameWithoutPrefix;
        }

        public void ForceFetch(ZPlayerIoAnsCode ansCode)
        {
            // Convenience overload with no job to restore.
            ZIJob restJob = null;
            ForceFetch(ansCode, ref restJob);
        }

        /// <summary>
        /// The ref job is passed down to DoForceFetch so that composite jobs can forward it to a
        /// nested job they force.
        /// </summary>
        public void ForceFetch(ZPlayerIoAnsCode ansCode, ref ZIJob restoringQu)
        {
            TAns ans;
            DoForceFetch(ansCode, out ans, ref restoringQu);
            this.TraceVa("Force Fetch Before: {0}", ToString());
            InnerFetch(ans);
            this.TraceVa("Force Fetch After: {0}", ToString());
        }

        protected abstract void DoForceFetch(ZPlayerIoAnsCode ansCode, out TAns outAns, ref ZIJob restoringQu);
    }
}
