/*
 * Carries a job result: a ZPlayerIoAnsCode plus the raw PlayerIOError, which may be null. Success
 * means the code is Ok, and description turns the code into localized text.
 */
using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoAns: ZAns
	{
		private PlayerIOError _error;
		public PlayerIOError error {
			get { return _error; }
		}
		
		public override bool isSuccessful {
			get { return code == ZPlayerIoAnsCode.Ok; }
		}
		
		/// <summary>
		/// This default never survives, because the only constructor overwrites it.
		/// </summary>
		private ZPlayerIoAnsCode _code = ZPlayerIoAnsCode.UnknownError;
		public ZPlayerIoAnsCode code {
			get { return _code; }
		}
		
		public string description
		{
			get { return ZPlayerIoAnsCodeUtility.DescriptionFromCode(_code);}
		}
		
		public ZPlayerIoAns(ZPlayerIoAnsCode code, PlayerIOError error)
		{
			_code = code;
			_error = error;
		}
	}
}
