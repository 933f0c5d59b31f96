/*
 * Extends the job contract for Photon networking with a tag, a result code, forced completion, and
 * handlers for status changes, operation responses and events.
 */
using ExitGames.Client.Photon;


namespace JalriNor.Photon
{
	public interface ZIPhotonJob : ZIJob
	{
		int			tag { get; set; }
		ZPhotonAnsCode	photonAnsCode { get; }
		void ForceFetch( ZPhotonAnsCode forceAnsCode);
		void ForceFetch( ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob);
		void OnPhotonStatusChanged( StatusCode statusCode);
		void OnPhotonOperationResponse( OperationResponse operationResponse);
		void OnPhotonEvent( EventData eventData);
	}
}
