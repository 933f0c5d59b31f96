namespace JalriNor.Photon
{
	/// <summary>
	/// A Photon job that runs beside the others.
	/// </summary>
	public interface ZIPhotonJobParallel : ZIPhotonJob
	{
	}
}
