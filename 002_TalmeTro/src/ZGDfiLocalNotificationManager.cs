/*
 * Schedules rotating localized local notifications on Android by calling Java methods on the
 * current Unity activity. After post-load the activity is fetched. ReScheduleNotifications then
 * cancels all earlier notifications and shuffles twenty localized messages so each lands on its
 * own day offset. It adds an energy-refill reminder when the current profile has an energy
 * accumulation process, then any tagged notifications stored through SetUpNotification.
 * Rescheduling repeats whenever the app returns to the foreground and whenever an energy
 * accumulation process begins, is cancelled or ends, so the schedule follows the latest profile
 * state.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using NorroRel;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;

public class ZGDfiLocalNotificationManager : JalriNor.Skeleton.ZScriptGlob<ZGDfiLocalNotificationManager>
{
	#region Definitions

	/// <summary>
	/// Plain data for one message; of its fields only secondsFromNow, text and launchImage are
	/// passed to the Java side by ScheduleLocalNotification.
	/// </summary>
	public class Notification
	{
		/// <summary>
		/// Delay in seconds from the moment of scheduling; Shuffle overwrites it for the rotating
		/// messages.
		/// </summary>
		public int secondsFromNow;
		public string text;
		public string action;
		public int badgeCount;
		public string sound;
		public string launchImage;

		/// <summary>
		/// Short form with badge count 0 and null sound and launch image, so on Android it is
		/// scheduled with an empty launch image string.
		/// </summary>
		public Notification(int secondsFromNow, string text, string action)
		{
			Init(secondsFromNow, text, action, 0, null, null);
		}

		public Notification(int secondsFromNow, string text, string action, int badgeCount, string sound, string launchImage)
		{
			Init(secondsFromNow, text, action, badgeCount, sound, launchImage);
		}

		private void Init(int secondsFromNow, string text, string action, int badgeCount, string sound, string launchImage)
		{
			this.secondsFromNow = secondsFromNow;
			this.text = text;
			this.action = action;
			this.badgeCount = badgeCount;
			this.sound = sound;
			this.launchImage = launchImage;
		}
	}
	#endregion Definitions

	#region Member Variables

	/// <summary>
	/// Multiplier for the per-day offsets that Shuffle gives the rotating messages.
	/// </summary>
	private const int SECONDS_IN_DAY = 86400;

	/// <summary>
	/// Both stay null off Android, since SetupJavaObject assigns them only on that platform.
	/// </summary>
	private AndroidJavaClass _javaClass;
	private AndroidJavaObject _javaObject;
	/// <summary>
	/// Extra notifications keyed by tag, one entry per tag; they are scheduled again on every
	/// rescheduling pass, and nothing in this class removes them.
	/// </summary>
	private Dictionary<string, Notification> _additionNotifications = new Dictionary<string, Notification>();
	
	#endregion Member Variables

	#region Methods

	/// <summary>
	/// Stores or replaces the notification under its tag without scheduling it; it goes out on the
	/// next ReScheduleNotifications call. A null tag makes the Dictionary lookup throw
	/// ArgumentNullException.
	/// </summary>
	public void SetUpNotification(string notificationTag, Notification notification)
	{
		if (_additionNotifications.ContainsKey(notificationTag))
		{
			_additionNotifications[notificationTag] = notification;
		}
		else
		{
			_additionNotifications.Add(notificationTag, notification);
		}
	}

	/// <summary>
	/// Cancelling first stops repeated calls from stacking copies of the same notifications; the
	/// rotating messages go next, then the energy reminder, then the tagged extras.
	/// </summary>
	public void ReScheduleNotifications()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_javaObject.Call("cancelAllNotification");
		}

		// The messages are built with a 0 delay because Shuffle assigns their real delays.
		List<Notification> notifications = new List<Notification>();

				// 텍스트 리스트 생성
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_1").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_2").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_3").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_4").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_5").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_6").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_7").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_8").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_9").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_10").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_11").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_12").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_13").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_14").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_15").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_16").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_17").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_18").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_19").text, string.Empty));
				notifications.Add(new Notification(0, ZLocUtility.String("app_local_notification_20").text, string.Empty));

		// After shuffling, the messages sit 1 to 19 days out, one per day, while the one left at
		// index 0 keeps its 0-second delay.
		Shuffle(notifications);

		foreach (Notification notification in notifications)
		{			   
			ScheduleLocalNotification(notification);
		}

		// The energy reminder needs curProfile both here and in GetEnergyFillNotification, so it
		// is skipped without a loaded profile.
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile)
		{
			ZProfileProcess energyAccumProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.TryGetProcess("processs_energy_accum");
			if (energyAccumProcess != null)
			{
				Notification notification = GetEnergyFillNotification(energyAccumProcess);
				ScheduleLocalNotification(notification);
			}
		}

		foreach (Notification notification in _additionNotifications.Values)
		{
			ScheduleLocalNotification(notification);
		}
	}

	/// <summary>
	/// SetupJavaObject must run before ReScheduleNotifications, because scheduling and cancelling
	/// call into _javaObject.
	/// </summary>
	protected override void DoPostLoad()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationForeground += OnApplicationForeground;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin += OnProfileProcessBegin;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessCancel += OnProfileProcessCancel;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessEnd += OnProfileProcessEnd;

		SetupJavaObject();

		ReScheduleNotifications();
	}
   	
	private void OnApplicationForeground()
	{
		ReScheduleNotifications();
	}

	/// <summary>
	/// Passes seconds, text and launch image to the activity's scheduleLocalNotification; on
	/// Android a null launch image is sent as an empty string. Badge count, sound and action are
	/// not sent.
	/// </summary>
	private void ScheduleLocalNotification(Notification notification)
	{
		if (notification.launchImage != null)
		{
			_javaObject.Call("scheduleLocalNotification", notification.secondsFromNow, notification.text, notification.launchImage);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			_javaObject.Call("scheduleLocalNotification", notification.secondsFromNow, notification.text, string.Empty);
		}
	}

	/// <summary>
	/// Fisher–Yates shuffle drawing indices from a cryptographic generator; as each element moves
	/// into its final slot n, its delay is set to n days.
	/// </summary>
	private void Shuffle(IList<Notification> list)
	{
		var provider = new RNGCryptoServiceProvider();
		int n = list.Count;
		while (n > 1)
		{
			var box = new byte[1]; 
			// Rejection sampling avoids modulo bias: with n = 20, 255 / 20 is 12, so bytes 240 and
			// above are redrawn and the remaining 240 values map evenly onto 0..19. The test needs
			// n below 256.
			do provider.GetBytes(box);
			while (!(box[0] < n * (255 / n)));

			int k = (box[0] % n);
			n--;
			Notification value = list[k];
			list[k] = list[n];
			// Example: on the first pass n becomes 19, so the chosen message is delayed 19 × 86400
			// = 1,641,600 seconds.
			value.secondsFromNow = SECONDS_IN_DAY * n;
			list[n] = value;
		}
	}

	private void TryReScheduleNotifications(ZProfileProcess profileProcess)
	{
		// Only the energy accumulation process changes the schedule; events for other processes
		// are ignored.
		bool reschedulable = (profileProcess.processId == "processs_energy_accum");
		if (reschedulable)
		{
			ReScheduleNotifications();
		}
	}
	
	/// <summary>
	/// The delay is the time left until the process ends minus one second, clamped at 0 so an
	/// already finished process fires at once.
	/// </summary>
	private static Notification GetTraitUpgradeNotification(ZProfileProcess profileProcess, ZCharacterType characterType)
	{
		string charaterTypeName = ZProfileKey.GetCharacterName(characterType);
		int secondsFromNow = Mathf.Max(0, (int)(profileProcess.endTimeUtc - ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc).TotalSeconds - 1);
		Notification notification = new Notification(secondsFromNow, ZLocUtility.StringFormat("app_local_notification_trait_upgrade_complete", charaterTypeName).text, string.Empty);
		return notification;
	}

	private static Notification GetEnergyFillNotification(ZProfileProcess profileProcess)
	{
		int secondsFromNow = Mathf.Max(0, (int)(profileProcess.endTimeUtc - ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc).TotalSeconds - 1);
		// Example: with energyCount 2, (6 - 2 - 1) × 1200 = 3600 extra seconds are added; at
		// energyCount 5 or more the bonus is 0.
		int bonusSeconds = Mathf.Max(0, 6 - ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount - 1) * 1200;
		secondsFromNow += bonusSeconds;
		Notification notification = new Notification(secondsFromNow, ZLocUtility.String("app_local_notification_energy_fill_complete").text, string.Empty);
		return notification;
	}

	private void OnProfileProcessBegin(ZProfileProcess profileProcess)
	{
		TryReScheduleNotifications(profileProcess);
	}

	private void OnProfileProcessCancel(ZProfileProcess profileProcess)
	{
		TryReScheduleNotifications(profileProcess);
	}

	private void OnProfileProcessEnd(ZProfileProcess profileProcess)
	{
		TryReScheduleNotifications(profileProcess);
	}

	/// <summary>
	/// Gets the running activity from UnityPlayer.currentActivity; every schedule and cancel call
	/// goes to that object.
	/// </summary>
	private void SetupJavaObject()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_javaObject = _javaClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	#endregion Methods
}
