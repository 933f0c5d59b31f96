using JalriNor;

namespace TalmeTro.Facebook
{
    /// <summary>
    /// Represents a job for Facebook module.
    /// </summary>
    public interface ZIFacebookJob : ZIJob
    {
        /// <summary>
        /// The code recorded when the job fetched.
        /// </summary>
        ZFacebookAnsCode ansCode { get; }

        /// <summary>
        /// Ends the job with the given code instead of waiting for a result.
        /// </summary>
        void ForceFetch(ZFacebookAnsCode ansCode);
        /// <summary>
        /// Same, also passing a job by reference, which the implementation may replace.
        /// </summary>
        void ForceFetch(ZFacebookAnsCode ansCode, ref ZIJob restoringJob);
    }
}
