namespace TalmeTro.Facebook
{
    /// <summary>
    /// Represent Facebook state.
    /// </summary>
    public enum ZFacebookState
    {
        /// <summary>
        /// Disconnected is 0, the default state.
        /// </summary>
        Disconnected,
        Detecting,
        Connected
    }
}
