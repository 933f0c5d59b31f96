/*
 * Records a friendship between the current player and another in the "Friends" table. The job's
 * fiber first checks that no record exists under either key order. It does this by running
 * CoCheckDbKeyExisting as a second fiber and waiting on the shared _isCheckKeyRun flag. It then
 * loads or creates the record keyed (current, friend), sets both ids and saves it. Every path ends
 * in one Fetch, and a force-fetch ends the main fiber and answers UnknownError.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TalmeTro;
using TalmeTro.PlayerIo;
using PlayerIOClient;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.Friends
{
	public class ZJobFriendAdd : ZPlayerIoJobParallel<ZPlayerIoAns>
	{
		private Client _client;
		private string _currentId;
		private string _friend;
		/// <summary>
		/// Set by CoAddFriend before each check and cleared by CoCheckDbKeyExisting at its end.
		/// Together with _keyIsExist and _checkKeyAns, it is the only link between the two fibers.
		/// </summary>
		private bool _isCheckKeyRun;
		private bool _keyIsExist;
		private ZPlayerIoAns _checkKeyAns;

		public ZJobFriendAdd(PlayerIOClient.Client client, string currentId, string friend)
		{	_client = client;
			_currentId = currentId;
			_friend = friend;
		}

		protected override void DoBegin()
		{	ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoAddFriend, null);
		}

		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringQu)
		{ 
			ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(CoAddFriend);
			outAns = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);
		}

		private IEnumerator CoAddFriend(object param)
		{
			ZPlayerIoAns ans = null;

			// check that friend hadn't been added yet
			_isCheckKeyRun = true;
			string key1S = ZPlayerIoDbUtility.KeyTableFriends(_currentId, _friend);
			ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoCheckDbKeyExisting, key1S);
			while (_isCheckKeyRun)
				yield return null;
			if (!_checkKeyAns.isSuccessful)
			{	Fetch(_checkKeyAns);
				yield break;
			}
			// An existing record ends the job with the check's Ok answer, so a friendship already
			// stored counts as success and nothing is written.
			if (_keyIsExist)
			{	Fetch(_checkKeyAns);
				yield break;
			}

			// Same check with the ids swapped, because a record keyed (friend, current) also means
			// the two are already linked.
			_isCheckKeyRun = true;
			key1S = ZPlayerIoDbUtility.KeyTableFriends(_friend, _currentId);
			ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoCheckDbKeyExisting, key1S);
			while (_isCheckKeyRun)
				yield return null;
			if (!_checkKeyAns.isSuccessful)
			{	Fetch(_checkKeyAns);
				yield break;
			}
			if (_keyIsExist)
			{	Fetch(_checkKeyAns);
				yield break;
			}
			
			// save both friends
			// save my friend
			key1S = ZPlayerIoDbUtility.KeyTableFriends(_currentId, _friend);
			ZPlayerIoJobDbLoadOrCreate loadOrCreatFriend = new ZPlayerIoJobDbLoadOrCreate(_client, "Friends", key1S);
			loadOrCreatFriend.Begin();
			while (!loadOrCreatFriend.isFetched) yield return null;

			if (loadOrCreatFriend.isSuccessful)
			{   DatabaseObject dbObject = loadOrCreatFriend.ans.dbObject;
				dbObject.Set("idOne", _currentId);
				dbObject.Set("idTwo", _friend);
				ZPlayerIoJobDbSaveObject dbSave = new ZPlayerIoJobDbSaveObject(dbObject);
				dbSave.Begin();
				while (!dbSave.isFetched) yield return null;
				// A failed save passes on the save job's code and error; a failed load passes on
				// the load job's code and error.
				if (!dbSave.isSuccessful)
					ans = new ZPlayerIoAns(dbSave.ans.code, dbSave.ans.error);
				else
					ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null);
			}
			else
				ans = new ZPlayerIoAns(loadOrCreatFriend.ans.code, loadOrCreatFriend.ans.error);
			Fetch(ans);
		}

		private IEnumerator CoCheckDbKeyExisting(object param)
		{
			_isCheckKeyRun = true;
			string keyForCheck = (string)param;
			_keyIsExist = false;
			ZPlayerIoJobDbLoadKeys loadObject = new ZPlayerIoJobDbLoadKeys(_client, "Friends", new string[] { keyForCheck });
			loadObject.Begin();
			while (!loadObject.isFetched)  yield return null;
			
			if (loadObject.isSuccessful)
			{   IDictionary<string, DatabaseObject> dbObjects = loadObject.ans.dbObjects;
				// A key that is present but mapped to null is treated as absent.
				if (dbObjects.ContainsKey(keyForCheck) && dbObjects[keyForCheck] != null)
					_keyIsExist = true;
				_checkKeyAns = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null);
			}
			else
				_checkKeyAns = new ZPlayerIoAns(loadObject.ans.code, loadObject.ans.error);
			_isCheckKeyRun = false;
		}
	}
}
