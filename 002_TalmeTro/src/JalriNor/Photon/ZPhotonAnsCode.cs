/*
 * Lists the result codes a Photon job reports, with Ok as 0.
 */
using JalriNor.Photon;


namespace JalriNor.Photon
{
	public enum ZPhotonAnsCode
	{
		Ok,
		ServerFull,
		ConnectionLost,
		OperationFailed,
		OperationCancelled,
		NoFreePlayers
	}
}
