namespace TalmeTro.Facebook
{
    /// <summary>
    /// Represents anwser code for Facebook.
    /// </summary>
    public enum ZFacebookAnsCode
    {
        /// <summary>
        /// Ok is 0, the default of an unset code.
        /// </summary>
        Ok,
        Error,
        Cancelled,
        Failed
    }
}
