using UnityEngine;

namespace Jigsaw
{
	/// <summary>
	/// Debug log channel.  Provides ChannelName/Enabled data structure for default debug channels
	/// </summary>
	[System.Serializable]
	public class DebugLogChannel
	{
	#region Construction and state
		/// <summary>
		/// Initializes a new instance of the <see cref="DebugLogChannel"/> class.
		/// </summary>
		/// <param name="channelName">
		/// Channel name.
		/// </param>
		public DebugLogChannel( string channelName )
		{
			mChannelName = channelName;
		}
	#endregion Construction and state

	#region Public interface
		/// <summary>
		/// Returns the channel name.
		/// </summary>
		public string GetChannelName()
		{
			return mChannelName;
		}

		/// <summary>
		/// Returns if the channel is enabled
		/// </summary>
		/// <returns>
		/// True if enabled.
		/// </returns>
		public bool IsEnabled()
		{
			return mEnabled;
		}
		
		/// <summary>
		/// Sets the enabled state of the associated channel.
		/// </summary>
		/// <param name="enabled">
		/// Enables if true, disables if false.
		/// </param>
		public void SetEnabled( bool enabled )
		{
			mEnabled = enabled;
		}
	#endregion Public interface

	#region Private
		/// <summary>
		/// Serialized so the enabled state can be set in the Inspector, and it defaults to off.
		/// </summary>
		[SerializeField]
		private bool mEnabled = false;
		
		[SerializeField]
		private string mChannelName = string.Empty;
	#endregion Private
	};

} // namespace Jigsaw
