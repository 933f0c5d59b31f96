// Stand-in for the Chartboost SDK (not Chartboost): no ad is ever available.
// cacheInterstitial and showInterstitial fail through didFailToLoadInterstitial with NoAdFound on a later
// frame, delivered by the Chartboost component's Update (so only while one exists, as with the SDK).
// CBImpressionError is vendored in the project and cannot be named here: didFailToLoadInterstitial is a
// CBFailEvent that takes any (CBLocation, enum) handler with += / -= and passes the error as that enum.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK {
	/// <summary>A named place in the game where an ad may show.</summary>
	public sealed class CBLocation {
		readonly string _name;
		CBLocation(string name) { _name = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public override string ToString() { return _name; }
	}

	/// <summary>Handlers of shape (CBLocation, E) with E an enum (CBImpressionError), added with += and
	/// removed with -=.</summary>
	public struct CBFailEvent {
		Delegate _handlers;

		public static CBFailEvent operator +(CBFailEvent e, Delegate handler) { e._handlers = Delegate.Combine(e._handlers, handler); return e; }
		public static CBFailEvent operator -(CBFailEvent e, Delegate handler) { e._handlers = Delegate.Remove(e._handlers, handler); return e; }

		/// <summary>Calls each handler with the location and the error code as the handler's enum type.</summary>
		internal void Raise(CBLocation location, int error) {
			if (_handlers == null) return;
			foreach (Delegate d in _handlers.GetInvocationList()) {
				Type t = d.Method.GetParameters()[1].ParameterType;
				d.DynamicInvoke(location, t.IsEnum ? Enum.ToObject(t, error) : (object)error);
			}
		}
	}

	/// <summary>The SDK's component (added once to the scene) and its static API.</summary>
	public class Chartboost : MonoBehaviour {
		/// <summary>CBImpressionError.NoAdFound.</summary>
		const int NoAdFound = 6;
		static readonly List<CBLocation> _failsToReport = new List<CBLocation>();

		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static CBFailEvent didFailToLoadInterstitial;

		public static void cacheInterstitial(CBLocation location) { _failsToReport.Add(location); }
		public static void showInterstitial(CBLocation location) { _failsToReport.Add(location); }
		public static bool hasInterstitial(CBLocation location) { return false; }

		void Update() {
			if (_failsToReport.Count == 0) return;
			CBLocation[] fails = _failsToReport.ToArray();
			_failsToReport.Clear();
			foreach (CBLocation location in fails) didFailToLoadInterstitial.Raise(location, NoAdFound);
		}
	}
}
