using UnityEngine;
using System.Collections.Generic;

namespace Jigsaw
{
	/// <summary>
	/// Container for audio clip data
	/// </summary>
	public class AudioSystemData : ScriptableObject
	{
		/// <summary>
		/// AudioSystem looks up clips by ID in this list.
		/// </summary>
		public List<AudioSystemDataItem> AudioData = new List<AudioSystemDataItem>();
	};

	/// <summary>
	/// Container for audio clip data item
	/// </summary>
	[System.Serializable]
	public class AudioSystemDataItem
	{
		public string ID = string.Empty;
		public string Desc = string.Empty;
		public AudioClip Clip = null;
		/// <summary>
		/// This is the clip's base volume, and the SFX sources and crossfade scale to it.
		/// </summary>
		public float Volume = 0.0f;
	};

} // namespace Jigsaw
