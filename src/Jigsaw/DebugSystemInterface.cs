namespace Jigsaw
{
    /// <summary>
    /// Output target that takes the debug system's formatted messages instead of the console.
    /// </summary>
    public interface DebugSystemInterface
    {
        /// <summary>
        /// Writes a log message
        /// </summary>
        void Log(string message);

        /// <summary>
        /// Reports a failed assert
        /// </summary>
        void Assert(bool condition, string message, bool breakOnAssert);

        /// <summary>
        /// Reports a failure
        /// </summary>
        void Fail(string message);
    }
}
