using UnityEngine;
using System;

/// <summary>
/// Static access class for DebugSystem instance
/// </summary>
public class DEBUG
{
    /// <summary>
    /// Logging function wrapper for the debugging system
    /// </summary>
    /// <param name="messageFormat">
    /// String format for log output
    /// </param>
    /// <param name="messageParams">
    /// Params used for string formatting
    /// </param>
    public static void LOG(string messageFormat, params object[] messageParams)
    {
        // Forwards to the shared DebugSystem instance, so every log call goes through one place
        // and its channel filtering.
        Jigsaw.DebugSystem.GetInstance().Log(messageFormat, messageParams);
    }

    /// <summary>
    /// Logging function wrapper for the debugging system (specifies log channel)
    /// </summary>
    /// <param name="channelName">
    /// Name of debug log channel (for filtering debug logs)
    /// </param>
    /// <param name="messageFormat">
    /// String format for log output
    /// </param>
    /// <param name="messageParams">
    /// Params used for string formatting
    /// </param>
    public static void LOGCHANNEL(string channelName, string messageFormat, params object[] messageParams)
    {
        // The channel name is passed through unchanged, and filtering by channel happens inside
        // DebugSystem.
        Jigsaw.DebugSystem.GetInstance().LogToChannel(channelName, messageFormat, messageParams);
    }

    /// <summary>
    /// Same as DEBUG.LOGCHANNEL, this is an alternate signature to make it faster/easier to write.
    /// </summary>
    /// <param name="channelName">
    /// Name of debug log channel (for filtering debug logs)
    /// </param>
    /// <param name="messageFormat">
    /// String format for log output
    /// </param>
    /// <param name="messageParams">
    /// Params used for string formatting
    /// </param>
    public static void LOGC(string channelName, string messageFormat, params object[] messageParams)
    {
        // This is a short alias that only delegates to LOGCHANNEL, so any change to the channel
        // logging belongs there.
        DEBUG.LOGCHANNEL(channelName, messageFormat, messageParams);
    }

    /// <summary>
    /// Debug function wrapper for assertions
    /// </summary>
    /// <param name="condition">
    /// Condition for assertion
    /// </param>
    /// <param name="messageFormat">
    /// String format for assert mesage output
    /// </param>
    /// <param name="messageParams">
    /// Params used for string formatting
    /// </param>
    public static void ASSERT(bool condition, string messageFormat, params object[] messageParams)
    {
        // The message format and params reach DebugSystem as given, so callers should not format
        // the string themselves.
        Jigsaw.DebugSystem.GetInstance().Assert(condition, messageFormat, messageParams);
    }

    /// <summary>
    /// Debug function wrapper for failure
    /// </summary>
    /// <param name="messageFormat">
    /// String format for failure message
    /// </param>
    /// <param name="messageParams">
    /// Params used for string formatting
    /// </param>
    public static void FAIL(string messageFormat, params object[] messageParams)
    {
        // Reports a failure without a condition, for code paths that should be unreachable.
        Jigsaw.DebugSystem.GetInstance().Fail(messageFormat, messageParams);
    }

}
