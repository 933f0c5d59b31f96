/*
 * Extends the job contract with a description, a PlayerIOError, a result code and two forced
 * completion overloads. One of the overloads takes a restoring job by reference.
 */
using PlayerIOClient;
using JalriNor;


namespace TalmeTro.PlayerIo
{
	public interface ZIPlayerIoJob : ZIJob
	{
		string description { get; }
		PlayerIOError error { get; }
		TalmeTro.PlayerIo.ZPlayerIoAnsCode ansCode { get; }
		void ForceFetch( TalmeTro.PlayerIo.ZPlayerIoAnsCode ansCode);
		void ForceFetch( TalmeTro.PlayerIo.ZPlayerIoAnsCode ansCode,
		 ref ZIJob restoringQu);
	}
}
