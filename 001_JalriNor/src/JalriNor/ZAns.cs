/*
 * A job's answer reports success through isSuccessful, and ZAnsSimple fixes that flag when it is
 * constructed.
 */
namespace JalriNor {
	/// <summary>
	/// A job's answer.
	/// </summary>
	public abstract class ZAns {
		public abstract bool isSuccessful { get; }
	}

	public class ZAnsSimple : ZAns {
		private bool _isSuccessful;

		public ZAnsSimple( bool isSuccessful ) {
			_isSuccessful = isSuccessful;
		}

		public override bool isSuccessful {
			get { return _isSuccessful; }
		}
	}
}
