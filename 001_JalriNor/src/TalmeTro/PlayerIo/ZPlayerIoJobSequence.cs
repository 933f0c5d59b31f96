/*
 * Runs child jobs one after another, starting the next one only after the previous one succeeds.
 * The first child that fails ends the sequence with that child's code and error. When the list
 * runs out, including when it is empty, the sequence ends with Ok. The sequence subscribes to each
 * child's eventFetch and unsubscribes as soon as that child reports.
 */
using System.Collections;
using System.Collections.Generic;

using JalriNor;

namespace TalmeTro.PlayerIo
{
    public class ZPlayerIoJobSequence : ZPlayerIoJobParallel<ZPlayerIoAns>
    {
        //Properties

        private readonly IEnumerable<ZIPlayerIoJob> _quList = null;

        private IEnumerator<ZIPlayerIoJob> _quEnumerator = null;

        //Life cycle

        public ZPlayerIoJobSequence(IEnumerable<ZIPlayerIoJob> quList)
        {
            _quList = quList;
        }

        //Override ZPlayerIoJobParallel<ZPlayerIoAns>

        protected override void DoBegin()
        {
            // The enumerator is created on each begin, so the list is walked lazily from its first
            // item.
            _quEnumerator = _quList.GetEnumerator();
            TickQuEnumerator();
        }

        protected override void DoFetch(ZPlayerIoAns ans)
        {
            _quEnumerator = null;
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringQu)
        {
            // Requires an active child. The handler is detached before the child is forced, so the
            // child's forced answer cannot re-enter OnQuFetch and start the next child.
            _quEnumerator.Current.eventFetch -= OnQuFetch;
            _quEnumerator.Current.ForceFetch(ansCode, ref restoringQu);
            _quEnumerator = null;

            outAns = new ZPlayerIoAns(ansCode, null);
        }

        //Inner

        void TickQuEnumerator()
        {
            if (_quEnumerator.MoveNext() == false)
            {
                var ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null);
                Fetch(ans);
            }

            else
            {
                var qu = _quEnumerator.Current;
                this.TraceVa("Sub Qu Begin: {0}", qu.ToString());
                qu.eventFetch += OnQuFetch;
                qu.Begin();
            }
        }

        //Callbacks

        void OnQuFetch(ZIJob qu)
        {
            // Unsubscribing first ensures that a child which fetches again cannot advance the
            // sequence twice.
            qu.eventFetch -= OnQuFetch;

            if (qu.isSuccessful)
            {
                TickQuEnumerator();
            }
            else
            {
                // The cast holds because the list only holds ZIPlayerIoJob items.
                var playerIoQu = (ZIPlayerIoJob)qu;
                this.TraceVa("Qu Na Successful! - " + playerIoQu.ToString() + "! Ans: " + playerIoQu.description);
                Fetch(new ZPlayerIoAns(playerIoQu.ansCode, playerIoQu.error));
            }
        }
    }
}
