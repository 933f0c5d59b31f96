using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
    /// <summary>
    /// Represents a job for PlayerIO module.
    /// </summary>
    public interface ZIPlayerIoJob:ZIJob
    {
        // All messages
        string description { get; }

        // Errors
        PlayerIOError error { get; }

        // Answer code
        ZPlayerIoAnsCode ansCode { get; }

        /// <summary>
        /// Fetches at once with the given code.
        /// </summary>
        void ForceFetch(ZPlayerIoAnsCode ansCode);
        /// <summary>
        /// Overload with a job passed by reference, which the implementation may reassign.
        /// </summary>
        void ForceFetch(ZPlayerIoAnsCode ansCode, ref ZIJob restoringQu);
    }
}
