/*
 * Chooses and drives a platform-specific Flurry analytics sender. Create returns an Android
 * sender, which starts a session through the current Unity activity with an app key picked by
 * device type, and a sender that drops events on every other platform. Both override SendEvent,
 * and the Android one passes each parameter to Java before it logs the event.
 */
namespace TalmeTro {
	using System.Collections.Generic;
	using JalriNor.Skeleton;
	using JalriNor.Global;
	using JalriNor.ZTimeDevice;
	using JalriNor.DataStructure;
	using UnityEngine;

	public abstract class ZFlurrySender : ZAbstractFlurrySender
	{
		protected ZFlurrySender()
		{
		}

		//-------------------------------
		public static ZAbstractFlurrySender Create()
		{
			ZFlurrySender ans = null;

			// Only Android gets a working sender, and every other platform, the editor included,
			// gets ZFlurrySenderDefault.
			if (UnityEngine.Application.platform == RuntimePlatform.Android)
			{
				ans = new ZFlurrySenderAndroid();
			}
			else
			{
				ans = new ZFlurrySenderDefault();
			}
			return ans;
		}
	}

	//-------------------------------
	class ZFlurrySenderAndroid : ZFlurrySender
	{
		AndroidJavaClass _javaClass = null;
		AndroidJavaObject _javaObject = null;

		public ZFlurrySenderAndroid()
		{
			string flurryAppKeyAndroid = null;
			// The key goes to the first match in the order Amazon, Android TV, Ouya, so a device
			// that matches several checks takes the earliest one, and plain Android is the
			// fallback.
			if (ZGDfiDeviceManager.sharedInstance.IsAmazon())
			{
				flurryAppKeyAndroid = TalmeTro.ZConst.flurryAppKeyAndroidAmazon;
			}
			else if (ZGDfiDeviceManager.sharedInstance.IsAndroidTv())
			{
				flurryAppKeyAndroid = TalmeTro.ZConst.flurryAppKeyAndroidTv;
			}
			else if (ZGDfiDeviceManager.sharedInstance.IsOuya())
			{
				flurryAppKeyAndroid = TalmeTro.ZConst.flurryAppKeyOuya;
			}
			else
			{
				flurryAppKeyAndroid = TalmeTro.ZConst.flurryAppKeyAndroid;
			}

			// The current activity object is kept for SendEvent, and every Java call is made on it
			// by method name.
			_javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_javaObject = _javaClass.GetStatic<AndroidJavaObject>("currentActivity");
			_javaObject.Call("startFlurrySession", flurryAppKeyAndroid);
		}

		//-------------------------------
		protected override void SendEvent(string flurryEvent, Dictionary<string, string> eventParams) 
		{
			if (eventParams != null)
			{
				// Each pair is staged with logFlurryPutHash before logFlurryEventFromHash logs the
				// event, so two parameters make three Java calls, and an empty dictionary still
				// takes this branch.
				foreach (var eachParam in eventParams)
				{
					_javaObject.Call("logFlurryPutHash", eachParam.Key, eachParam.Value);
				}
				_javaObject.Call("logFlurryEventFromHash", flurryEvent);
			}
			else
			{
				_javaObject.Call("logFlurryEvent", flurryEvent);
			}
		}
	}

	//-------------------------------
	class ZFlurrySenderDefault : ZFlurrySender
	{
		/// <summary>
		/// This sender is used wherever the platform isn't Android, and its SendEvent discards
		/// every event.
		/// </summary>
		public ZFlurrySenderDefault()
		{
		}

		//-------------------------------
		protected override void SendEvent(string flurryEvent, Dictionary<string, string> eventParams) 
		{
		}
	}
}
