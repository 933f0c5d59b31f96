namespace JalriNor.Photon
{
	/// <summary>
	/// A Photon job that waits its turn, unless an executing rival is its ancestor.
	/// </summary>
	public interface ZIPhotonJobFamilyRival : ZIPhotonJob
	{
	}
}
