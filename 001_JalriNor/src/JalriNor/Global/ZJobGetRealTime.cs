using System;

namespace JalriNor.Global {
	/// <summary>
	/// Asks the time server for the current time; the answer carries it as UTC.
	/// </summary>
	public class ZJobGetRealTime : ZJob<ZJobGetRealTime.Ans> {
		private ZJobGetRealTime() {
		}

		public static ZJobGetRealTime CreateForGmt() {
			return new ZJobGetRealTime();
		}

		protected override void DoBegin() {
			DateTime dateTimeUtc = TimeServer.RequestUtcTime();
			Fetch( new Ans( true, dateTimeUtc ) );
		}

		public class Ans : ZAnsSimple {
			private DateTime _dateTime;

			public Ans( bool isSuccessful, DateTime dateTime ) : base( isSuccessful ) {
				_dateTime = dateTime;
			}

			public DateTime dateTime {
				get { return _dateTime; }
			}
		}
	}
}
