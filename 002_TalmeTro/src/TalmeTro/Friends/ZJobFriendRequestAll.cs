/*
 * Collects a player's friend ids with two Player.IO range loads on the Friends table, run one
 * after the other in a scheduler fiber. Rows whose idOne equals the current id add their idTwo,
 * and rows whose idTwo equals it add their idOne. For current id A, rows (A,B) and (C,A) give [B,
 * C]. If either load fails, the job fetches a null list with that load's code and error. A forced
 * fetch ends the fiber and answers UnknownError.
 */
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.Friends
{
  internal class ZJobFriendRequestAll : ZPlayerIoJobParallel<ZJobFriendRequestAll.Ans>
  {
    public class Ans : ZPlayerIoAns
    {
      /// <summary>
      /// Null when the job fails; otherwise the combined ids from both loads, with no
      /// deduplication.
      /// </summary>
      public List<string> friends;

      public Ans(List<string> playerFriends, ZPlayerIoAnsCode code, PlayerIOError error)
        : base(code, error)
      {
        friends = playerFriends;
      }
    }

        #region Instance data

    private Client _client;
    private string _currentId;

        #endregion

        #region Reference in / out routine

    public ZJobFriendRequestAll(Client client, string currentId)
    {
      _client = client;
      _currentId = currentId;
    }

        #endregion

    protected override void DoBegin()
    {
      ZScheduleManager.sharedInstance.BeginFiber(CoGetAllFriends);
    }

    protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
    {
      // Ending the fiber first stops it from calling Fetch again once it resumes.
      ZScheduleManager.sharedInstance.TryEndFiber(CoGetAllFriends);
      outAns = new Ans(null, ZPlayerIoAnsCode.UnknownError, null);
    }

    private IEnumerator CoGetAllFriends(object param)
    {
      List<string> friends = new List<string>();

      var jobLoad =
        new ZPlayerIoJobDbLoadRange(_client, "Friends", "idOne", new object[] {_currentId}, null, null, 1000);

      jobLoad.Begin();
      while (!jobLoad.isFetched) yield return null;

      if (!jobLoad.isSuccessful)
      {
        Fetch(new Ans(null, jobLoad.ans.code, jobLoad.ans.error));
        yield break;
      }

      var dbObjects = jobLoad.ans.dbObjects;
      // A null result counts as no rows, so the list stays empty for this direction.
      if (dbObjects != null)
      {
        foreach (var dbObject in dbObjects)
        {
          friends.Add(dbObject.GetString("idTwo"));
        }
      }

      // The second load looks the other way: rows where the current id is in idTwo.
      jobLoad = new ZPlayerIoJobDbLoadRange(_client, "Friends", "idTwo", new object[] {_currentId}, null, null, 1000);
      jobLoad.Begin();

      while (!jobLoad.isFetched) yield return null;

      if (!jobLoad.isSuccessful)
      {
        Fetch(new Ans(null, jobLoad.ans.code, jobLoad.ans.error));
        yield break;
      }

      dbObjects = jobLoad.ans.dbObjects;
      if (dbObjects != null)
      {
        foreach (var dbObject in dbObjects)
        {
          friends.Add(dbObject.GetString("idOne"));
        }
      }

      // Reached only when both loads succeed; for example, 2 rows from the first load and 1 from
      // the second give 3 ids.
      Fetch(new Ans(friends, ZPlayerIoAnsCode.Ok, null));
    }

  }
}
