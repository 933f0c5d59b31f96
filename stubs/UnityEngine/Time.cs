// Stand-in for UnityEngine.Time (not Unity): the clock that EngineHost advances by one step per frame.
namespace UnityEngine {
	public static class Time {
		internal static float _deltaTime, _time, _unscaledDeltaTime, _realtime;
		internal static int _frameCount;
		static float _timeScale = 1f;

		public static float deltaTime { get { return _deltaTime; } }
		public static float time { get { return _time; } }
		public static float realtimeSinceStartup { get { return _realtime; } }
		public static int frameCount { get { return _frameCount; } }
		/// <summary>
		/// Defaults to 1/30 here; Unity's default fixed timestep is 0.02.
		/// </summary>
		public static float fixedDeltaTime { get; set; } = 1f / 30f;
		public static float timeScale {
			get { return _timeScale; }
			set { _timeScale = value < 0 ? 0 : value; }
		}

		internal static void Reset() {
			_deltaTime = _time = _unscaledDeltaTime = _realtime = 0;
			_frameCount = 0;
			_timeScale = 1f;
			fixedDeltaTime = 1f / 30f;
		}
	}
}
