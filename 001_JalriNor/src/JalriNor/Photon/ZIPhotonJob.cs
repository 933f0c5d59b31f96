using ExitGames.Client.Photon;

namespace JalriNor.Photon
{
	/// <summary>
	/// Represents the job for Photon account.
	/// </summary>
	public interface ZIPhotonJob:ZIJob
	{
		/// <summary>
		/// Gets or sets the tag.
		/// </summary>
		/// <value>The tag.</value>
		int tag { get; set; }

		/// <summary>
		/// Gets the answer code.
		/// </summary>
		/// <value>The photon ans code.</value>
		ZPhotonAnsCode photonAnsCode { get; }
		
		/// <summary>
		/// Force Fetch the specified forceAnsCode.
		/// </summary>
		/// <param name="forceAnsCode">Force ans code.</param>
		void ForceFetch(ZPhotonAnsCode forceAnsCode);

		/// <summary>
		/// Force Fetch the specified forceAnsCode with restoring job.
		/// </summary>
		/// <param name="forceAnsCode">Force ans code.</param>
		/// <param name="restoringJob">Restoring job.</param>
		void ForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob);

		/// <summary>
		/// Raises the photon status changed event.
		/// </summary>
		/// <param name="statusCode">Status code.</param>
	    void OnPhotonStatusChanged(StatusCode statusCode);

		/// <summary>
		/// Raises the photon operation response event.
		/// </summary>
		/// <param name="operationResponse">Operation response.</param>
	    void OnPhotonOperationResponse(OperationResponse operationResponse);

		/// <summary>
		/// Raises the photon event event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
	    void OnPhotonEvent(EventData eventData);
	}
}
