using UnityEngine;
using System.Collections.Generic;

namespace Jigsaw
{
    /// <summary>
    /// The debug system's settings asset: the switches and the log channels, the name list and the
    /// channel list kept in step by DebugSystem.
    /// </summary>
    public class DebugSystemData : ScriptableObject
    {
        public bool mEnabled;
        public bool mLogTimeStampsEnabled;
        public bool mAssertsEnabled;
        public bool mBreakOnAssertsEnabled;
        public List<string> mLogChannelNames = new List<string>();
        public List<DebugLogChannel> mLogChannels = new List<DebugLogChannel>();
    }
}
