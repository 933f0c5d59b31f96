namespace JalriNor.Model
{
	/// <summary>
	/// Represents a way direction.
	/// </summary>
    public enum ZDirWay
    {
        /// <summary>
        /// Forward is 0 and the default.
        /// </summary>
        Forward,
        Backward
    }
}
