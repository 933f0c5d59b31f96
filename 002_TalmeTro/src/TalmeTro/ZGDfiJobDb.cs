/*
 * Loads and saves the player's league data in a PlayerIO database object from the "ProfileLeague"
 * table, keyed by player id. The get job connects as a guest, then loads or creates the object.
 * Its answer carries the object only when every step succeeded. The save job turns each entry of
 * the current profile's league section into a field. It writes those fields to the profile's
 * cached database object, or to one fetched through the get job if none is cached. Both jobs run
 * as coroutines on the schedule manager and end with a single Fetch call.
 */
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using TalmeTro;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.Data;

namespace TalmeTro
{
	internal class ZJobLeagueGetDbObject : ZJob<ZJobLeagueGetDbObject.Ans>
	{
		#region Implementation

		/// <summary>
		/// Result of the get job: the loaded or created object on success, otherwise null with a
		/// false code.
		/// </summary>
		public class Ans : ZAnsSimple
		{
			private readonly DatabaseObject _profileLeagueDbObject;

			public Ans(DatabaseObject profileLeagueDbObject,
				bool code)
				:
				base(code)
			{
				_profileLeagueDbObject = profileLeagueDbObject;
			}

			public DatabaseObject profileLeagueDbObject
			{
				get
				{
					return _profileLeagueDbObject;
				}
			}
		}

		private readonly string _playerId;

		public ZJobLeagueGetDbObject(string playerId)
		{
			_playerId = playerId;
		}

		protected override void DoBegin()
		{
			ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
		}

		/// <summary>
		/// Steps are chained: the load only runs after the guest connection succeeds. Any failure
		/// along the way ends in Ans(null, false), and Fetch is reached once on every path.
		/// </summary>
		private IEnumerator CoDoBegin()
		{
			string connecitonSecret = ZConst.playerIoGuestConnectionSecret;

			ZPlayerIoJobGuestConnect connectAsGuest = new ZPlayerIoJobGuestConnect(connecitonSecret);
			yield return BeginAndWaitJob(connectAsGuest);

			Ans ans;
			if (connectAsGuest.ans.isSuccessful)
			{
				Client client = connectAsGuest.ans.client;

				ZPlayerIoJobDbLoadOrCreate jobLoadOrCreate = new ZPlayerIoJobDbLoadOrCreate(client, "ProfileLeague", _playerId);
				yield return BeginAndWaitJob(jobLoadOrCreate);

				if (jobLoadOrCreate.isSuccessful)
				{
					// A load that reports success but yields no object still counts as a failure
					// for callers.
					if (jobLoadOrCreate.ans.dbObject != null)
					{
						ans = new Ans(jobLoadOrCreate.ans.dbObject, true);
					}
					else
					{
						ans = new Ans(null, false);
					}
				}
				else
				{
					ans = new Ans(null, false);
				}
			}
			else
			{
				ans = new Ans(null, false);
			}

			Fetch(ans);
		}

		#endregion
	}

	internal class ZJobLeagueSaveDbObject : ZJob<ZAnsSimple>
	{
		#region Public members
		public ZJobLeagueSaveDbObject()
		{
			// The league section is taken when the job is constructed, not when it starts, so it
			// is the section of whichever profile was current at that moment.
			_leagueSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueSection;
		}

		protected override void DoBegin()
		{
			ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
		}
		#endregion

		#region Implementation

		private readonly ZSection _leagueSection;
		private IEnumerator CoDoBegin()
		{
			bool isSuccess = false;

			// The fields are serialized before any yield, so edits made to the section while the
			// get job is running are not part of this save.
			List<ZGDfiProfileDbData> profileLeagueDataList = new List<ZGDfiProfileDbData>();
			DatabaseObject dbObject = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.profileLeagueDbObject;
			foreach (var kIt in _leagueSection.allKeys)
			{
				ZSection profileLeagueBotData = _leagueSection.GetValue<ZSection>(kIt);
				// Each top-level key of the league section becomes one field name, and its
				// subsection is serialized as that field's value.
				var data = new ZGDfiProfileDbData(kIt, profileLeagueBotData.Serialize());
				profileLeagueDataList.Add(data);
			}

			// Get / Create profileLeague
			if (dbObject == null)
			{
				// Used only when the profile has no cached object. The fetched object is used for
				// this save, and this method does not store it on the profile.
				string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId;
				ZJobLeagueGetDbObject jobLeagueGetDbObject = new ZJobLeagueGetDbObject(playerId);
				yield return BeginAndWaitJob(jobLeagueGetDbObject);
				if (jobLeagueGetDbObject.isSuccessful)
				{
					dbObject = jobLeagueGetDbObject.ans.profileLeagueDbObject;
				}
			}

			if (dbObject != null)
			{
				foreach (var aIt in profileLeagueDataList)
				{
					dbObject.Set(aIt.fieldName, aIt.value);
				}
				// Success means a target object was found and Save was called; the job does not
				// wait for any outcome of Save.
				dbObject.Save();

				isSuccess = true;
			}

			Fetch(new ZAnsSimple(isSuccess));
		}
		#endregion
	}
}
