/*
 * Time helpers over Unity's clocks. TimePoint stores an absolute moment on either real time since
 * startup or scaled game time, and compares it with that clock's current value. The static methods
 * create such points from durations, compute an unscaled frame delta and produce randomized
 * durations.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace JalriNor {
public static class ZTime {
	[Serializable]
	public class TimePoint {
		[SerializeField] public float time;
		[SerializeField] public TimeType timeType;

		
		public TimePoint(float time, TimeType timeType) {
			this.time = time;
			this.timeType = timeType;
		}
		
		/// <summary>
		/// When the times are equal, the point counts as neither future nor past, so
		/// IsInFutureOrNow and IsInPastOrNow are both true at that exact moment.
		/// </summary>
		public bool IsInFuture() {
			bool isInFuture = (time > GetTime(timeType));
			return isInFuture;
		}
		
		public bool isInFuture {
			get {return IsInFuture();}
		}
		
		public bool IsInFutureOrNow() {
			bool isInFutureOrNow = !IsInPast();
			return isInFutureOrNow;
		}
		
		public bool IsInPast() {
			bool isInPast = (time < GetTime(timeType));
			return isInPast;
		}
		
		public bool IsInPastOrNow() {
			bool isInPastOrNow = !IsInFuture();
			return isInPastOrNow;
		}
		
		public float TimeRest() {
			// The result is clamped at zero, so a point that has passed reports 0 remaining rather
			// than a negative value.
			float timeRest = Mathf.Max(0, time - GetTime(timeType));
			return timeRest;
		}
		
		public float timeRest {
			get {return TimeRest();}
		}
		
		public float TimeElapsed() {
			float timeElapsed = Mathf.Max(0, GetTime(timeType) - time);
			return timeElapsed;
		}
	}
	
	public enum TimeType {
		Real,
		Game
	}

	
	public static float realDt {
		get {
			float realDt;
			// Dividing by timeScale undoes the scaling: deltaTime 0.01 at timeScale 0.5 gives
			// 0.02. While time is stopped, one frame at the target frame rate is used instead, or
			// 1/60 when no rate is set.
			if (Time.timeScale > 0) {
				realDt = Time.deltaTime/Time.timeScale;
			}
			else {
				float targetFramerate = Application.targetFrameRate;
				if (targetFramerate <= 0) {
					targetFramerate = 60;
				}
				realDt = 1/targetFramerate;
			}
			return realDt;
		}
	}

	
	public static float GetTime(TimeType timeType) {
		float time = 0;
		switch (timeType) {
			case TimeType.Real: {
				time = Time.realtimeSinceStartup;
				break;
			}
			case TimeType.Game: {
				time = Time.time;
				break;
			}
		}
		return time;
	}

	
	public static TimePoint CreateTimePoint(float duration, TimeType timeType) {
		float time = GetTime(timeType) + duration;
		TimePoint timer = new TimePoint(time, timeType);
		return timer;
	}
	
	/// <summary>
	/// This is an extension on float, so 2f.CreateTimePointReal() makes a point 2 seconds ahead on
	/// the real clock.
	/// </summary>
	public static TimePoint CreateTimePointReal(this float duration) {
		return CreateTimePoint(duration, TimeType.Real);
	}
	
	public static TimePoint CreateTimePointGame(float duration) {
		return CreateTimePoint(duration, TimeType.Game);
	}
	
	
	
	public static float GenerateDuration(float baseDuration, float scatter) {
		// NextDouble in [0,1) maps to [-1,1), so the result is uniform in [base - scatter, base +
		// scatter). For example, base 5 with scatter 1 gives values from 4 up to just below 6.
		float duration = baseDuration + ((float)_random.NextDouble()*2 - 1)*scatter;
		return duration;
	}

	/// <summary>
	/// The generator is seeded once from the current tick count, cast to int.
	/// </summary>
	private static readonly Random _random = new Random((int)DateTime.Now.Ticks);
}
}
