/*
 * Extends the job contract with a result code and two forced completion overloads.
 */
using JalriNor;


namespace TalmeTro.Facebook
{
	public interface ZIFacebookJob : ZIJob
	{
		ZFacebookAnsCode ansCode { get; }
		void ForceFetch( ZFacebookAnsCode ansCode );
		void ForceFetch( ZFacebookAnsCode ansCode, ref ZIJob restoringJob);
	}
}
