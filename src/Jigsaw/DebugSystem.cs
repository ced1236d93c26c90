using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simple log system which allow game specific targets and such.  Prefixes each message with its channel name
/// <code>
/// DebugSystem ds = DebugSystem.GetInstance();
/// ds.SetLoggingEnabled(true);
/// ds.SetAssertsEnabled(true);
/// ds.Log("Doing some message log {0}", someNumberVariable);
/// debugSystem.Assert(someCondition, "Failed because {0}", someConditionThatIsFalse);
/// </code>
/// </summary>
namespace Jigsaw
{
    /// <summary>
    /// Single shared logger whose settings live in a DebugSystemData asset, so every setter changes
    /// that asset's data rather than a private copy.
    /// </summary>
    public class DebugSystem
    {
        /// <summary>
        /// The default log channels
        /// </summary>
        public class DefaultChannels
        {
            /// <summary>
            /// Default log
            /// </summary>
            public static string LOG_DEFAULT = "Default";

            /// <summary>
            /// Assert
            /// </summary>
            public static string LOG_ASSERT = "Assert";

            /// <summary>
            /// Failure
            /// </summary>
            public static string LOG_FAIL = "Fail";

            /// <summary>
            /// Network
            /// </summary>
            public static string LOG_NET = "Net";
        }

        private class AssetDetails
        {
            public static string RUNTIME_ASSET_NAME = "Jigsaw_Gen/DebugSystem";
            /// <summary>
            /// This gives "Assets/Resources/Jigsaw_Gen/DebugSystem.asset". Resources.Load takes the
            /// path relative to a Resources folder without the extension, so the two names must
            /// stay in sync.
            /// </summary>
            public static string ASSET_LOCATION = string.Format("Assets/Resources/{0}.asset", RUNTIME_ASSET_NAME);
        };

        private DebugSystemInterface mDebugSystemInterface;
        private DebugSystemData mDebugSystemData;

        // singleton must be protected constructor for single creation
        protected DebugSystem()
        {
            // Building the singleton loads the settings asset, or creates and saves it if missing,
            // so the first GetInstance call can write an asset.
            Reset();
        }

        /// <summary>
        /// Returns the singleton object pointer.  If the singleton doesn't exist, then it
        /// is created.
        /// </summary>
        /// <returns>Singleton object</returns>
        public static DebugSystem GetInstance()
        {
            // The instance is created on the first call.
            if (mInstance == null)
            {
                mInstance = new DebugSystem();
            }

            return mInstance;
        }

        /// <summary>
        /// Reset to the initial states
        /// </summary>
        public void Reset()
        {
            // Clearing the interface sends all output to the Unity console until another interface
            // is set.
            mDebugSystemInterface = null;

            // initialize the data
            mDebugSystemData = Resources.Load<DebugSystemData>(DebugSystem.AssetDetails.RUNTIME_ASSET_NAME);
            if (null == mDebugSystemData)
            {
                mDebugSystemData = AssetController.Create<DebugSystemData>(AssetDetails.ASSET_LOCATION);
                // Default channels are added only when the asset had to be created, so a loaded
                // asset keeps exactly the channels it stored. They must be added before the save
                // so that the new asset holds them.
                PrepareDefaultChannels();

                AssetController.Save(mDebugSystemData);
            }
        }

        /// <summary>
        /// True, if enabled
        /// </summary>
        /// <returns>True if enabled</returns>
        public bool IsEnabled()
        {
            return mDebugSystemData.mEnabled;
        }

        /// <summary>
        /// Enable or disable the whole system
        /// </summary>
        /// <param name="enabled">True, if enabled</param>
        public void SetEnabled(bool enabled)
        {
            mDebugSystemData.mEnabled = enabled;
        }

        /// <summary>
        /// True of time stamp are included
        /// </summary>
        public bool IsLogTimeStampsEnabled()
        {
            return mDebugSystemData.mLogTimeStampsEnabled;
        }

        /// <summary>
        /// Enable or disable the time stamps
        /// </summary>
        /// <param name="enabled">True if enabled</param>
        public void SetLogTimeStampsEnabled(bool enabled)
        {
            mDebugSystemData.mLogTimeStampsEnabled = enabled;
        }

        /// <summary>
        /// True if asserts are enabled
        /// </summary>
        /// <returns>True if asserts are enabled</returns>
        public bool IsAssertsEnabled()
        {
            return mDebugSystemData.mAssertsEnabled;
        }

        /// <summary>
        /// Enable or disable the asserts
        /// </summary>
        /// <param name="enabled">True if enabled</param>
        public void SetAssertsEnabled(bool enabled)
        {
            mDebugSystemData.mAssertsEnabled = enabled;
        }

        /// <summary>
        /// True if breaking on asserts is enabled
        /// </summary>
        /// <returns>True if break on asserts enabled</returns>
        public bool IsBreakOnAssertsEnabled()
        {
            return mDebugSystemData.mBreakOnAssertsEnabled;
        }

        /// <summary>
        /// Enable or disable the break on asserts
        /// </summary>
        /// <param name="enabled">True if enabled</param>
        public void SetBreakOnAssertsEnabled(bool enabled)
        {
            mDebugSystemData.mBreakOnAssertsEnabled = enabled;
        }

        /// <summary>
        /// Returns the list of channels
        /// </summary>
        /// <returns>List of channels to filter</returns>
        public IList<string> GetChannelNames()
        {
            // Callers get a view they cannot modify, but later AddChannel and RemoveChannel calls
            // still show through it.
            return mDebugSystemData.mLogChannelNames.AsReadOnly();
        }

        /// <summary>
        /// Add a new channel
        /// </summary>
        /// <param name="channelName">Channel name</param>
        public void AddChannel(string channelName)
        {
            // Adding a name that already exists does nothing.
            if (false == mDebugSystemData.mLogChannelNames.Contains(channelName))
            {
                // The name list and the channel list are kept in step: duplicates are caught
                // through the names, but FindChannel searches the channels, so both lists must
                // always change together.
                mDebugSystemData.mLogChannelNames.Add(channelName);
                mDebugSystemData.mLogChannels.Add(new DebugLogChannel(channelName));
            }
        }

        /// <summary>
        /// Removes a channel
        /// </summary>
        /// <param name="channelName">Channel to remove</param>
        public void RemoveChannel(string channelName)
        {
            if (mDebugSystemData.mLogChannelNames.Contains(channelName))
            {
                mDebugSystemData.mLogChannelNames.Remove(channelName);
                mDebugSystemData.mLogChannels.Remove(FindChannel(channelName));
            }
        }

        /// <summary>
        /// Returns the number of channels
        /// </summary>
        /// <returns>Count of channels</returns>
        public int GetChannelCount()
        {
            return mDebugSystemData.mLogChannelNames.Count;
        }

        /// <summary>
        /// True if the channel is enabled
        /// </summary>
        /// <param name="channelName">Channel to check</param>
        /// <returns>True if the channel is enabled</returns>
        public bool IsChannelEnabled(string channelName)
        {
            // An unknown channel is reported as disabled.
            bool isEnabled = false;

            DebugLogChannel channel = this.FindChannel(channelName);
            if (null != channel)
            {
                isEnabled = channel.IsEnabled();
            }

            return isEnabled;
        }

        /// <summary>
        /// Enable or disable the channel
        /// </summary>
        /// <param name="channelName">Channel to enable</param>
        /// <param name="enabled">True if enabled</param>
        public void SetChannelEnabled(string channelName, bool enabled)
        {
            DebugLogChannel channel = this.FindChannel(channelName);
            if (null != channel)
            {
                channel.SetEnabled(enabled);
            }
        }

        /// <summary>
        /// Generic log message
        /// </summary>
        /// <param name="messageFormat">format string</param>
        /// <param name="messageParams">Parameters</param>
        public void Log(string messageFormat, params object[] messageParams)
        {
            this.LogToChannel(DefaultChannels.LOG_DEFAULT, messageFormat, messageParams);
        }

        /// <summary>
        /// Log to a channel
        /// </summary>
        /// <param name="channelName">Channel to log to</param>
        /// <param name="messageFormat">String format</param>
        /// <param name="messageParams">Message parameters</param>
        public void LogToChannel(string channelName, string messageFormat, params object[] messageParams)
        {
            if (this.IsEnabled())
            {
                DebugLogChannel channel = this.FindChannel(channelName);
                // A message for an unknown channel name is dropped without any output. It does not
                // fall back to the default channel.
                if (null != channel && channel.IsEnabled())
                {
                    string message = GenerateLogMessage(channelName, messageFormat, messageParams);
                    if (null == mDebugSystemInterface)
                    {
                        Debug.Log(message);
                    }
                    else
                    {
                        mDebugSystemInterface.Log(message);
                    }
                }
            }
        }

        /// <summary>
        /// Asserts an condition and logs if the condition fails.  
        /// Usage: this.Assert(someVariableThatShouldBeTrue!=0, "Error because {0}");
        /// </summary>
        /// <param name="condition">Condition to assert</param>
        /// <param name="messageFormat">Message to output if failed</param>
        /// <param name="messageParams">Format string</param>
        public void Assert(bool condition, string messageFormat, params object[] messageParams)
        {
            // Assert and Fail ignore the per-channel enabled flags; only LogToChannel checks them.
            // The condition is tested last, and no message is formatted unless the assert actually
            // fails.
            if (this.IsEnabled() && this.IsAssertsEnabled() && !condition)
            {
                string message = GenerateLogMessage(DefaultChannels.LOG_ASSERT, messageFormat, messageParams);

                if (null == mDebugSystemInterface)
                {
                    Debug.Log(message);

                    if (this.IsBreakOnAssertsEnabled())
                    {
                        Debug.Break();
                    }
                }
                else
                {
                    // The condition passed on here is always false, since this branch runs only
                    // for a failed assert.
                    mDebugSystemInterface.Assert(condition, message, this.IsBreakOnAssertsEnabled());
                }
            }
        }

        /// <summary>
        /// Causes a failure, logging a message and then breaking
        /// Usage: this.Fail("Error message", param0, param1);
        /// </summary>
        /// <param name="messageFormat">Message to formatted</param>
        /// <param name="messageParams">Parameters</param>
        public void Fail(string messageFormat, params object[] messageParams)
        {
            if (this.IsEnabled())
            {
                string message = GenerateLogMessage(DefaultChannels.LOG_FAIL, messageFormat, messageParams);

                if (null == mDebugSystemInterface)
                {
                    Debug.Log(message);
                    // Fail always breaks when going to the Unity console, whatever the
                    // break-on-asserts setting. Debug.Break pauses the editor rather than stopping
                    // execution.
                    Debug.Break();
                }
                else
                {
                    mDebugSystemInterface.Fail(message);
                }
            }
        }

        /// <summary>
        /// Adds default channels
        /// </summary>
        private void PrepareDefaultChannels()
        {
            this.AddChannel(DefaultChannels.LOG_DEFAULT);
            this.AddChannel(DefaultChannels.LOG_ASSERT);
            this.AddChannel(DefaultChannels.LOG_FAIL);
            this.AddChannel(DefaultChannels.LOG_NET);
        }

        /// <summary>
        /// Finds a channel by name
        /// </summary>
        /// <param name="channelName">Channel to find</param>
        /// <returns>The channel, or null if not found</returns>
        private DebugLogChannel FindChannel(string channelName)
        {
            DebugLogChannel channel = null;

            foreach (DebugLogChannel entry in mDebugSystemData.mLogChannels)
            {
                // Names are compared exactly and are case-sensitive; the first matching channel
                // wins.
                if (channelName == entry.GetChannelName())
                {
                    channel = entry;
                    break;
                }
            }

            return channel;
        }

        /// <summary>
        /// Generates the message and adds the channel and optional time stamp
        /// </summary>
        /// <param name="channelName">Channel name</param>
        /// <param name="messageFormat">String data</param>
        /// <param name="messageParams">Parameters</param>
        /// <returns>The formatted message</returns>
        private string GenerateLogMessage(string channelName, string messageFormat, params object[] messageParams)
        {
            // With time stamps off, channel "Net", format "Lost {0}" and parameter 3 give "[Net]
            // Lost 3". With time stamps on, the stamp goes between the channel prefix and the
            // text. string.Format throws if the format names more parameters than were passed.
            string result = string.Format("[{0}] ", channelName) +
                            (this.IsLogTimeStampsEnabled() ? this.GenerateTimeStamp() : string.Empty) +
                            string.Format(messageFormat, messageParams);
            return result;
        }

        /// <summary>
        /// Creates the string representation of the current time
        /// </summary>
        /// <returns>Time in format string</returns>
        private string GenerateTimeStamp()
        {
            // The trailing space separates the stamp from the message text that follows it.
            return System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss ");
        }

        /// <summary>
        /// Singleton object of DebugSystem
        /// </summary>
        static private DebugSystem mInstance = null;
    }
}
