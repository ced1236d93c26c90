using UnityEngine;

namespace Jigsaw
{
	public class AudioSystem 
	{

		private class AssetDetails
		{
			public static string RUNTIME_ASSET_NAME = "Jigsaw_Gen/AudioSystem";
			/// <summary>
			/// Resources.Load takes a path relative to a Resources folder with no extension, so the
			/// file must sit at "Assets/Resources/Jigsaw_Gen/AudioSystem.asset" to be found.
			/// </summary>
			public static string ASSET_LOCATION= string.Format("Assets/Resources/{0}.asset", RUNTIME_ASSET_NAME);
		}
		
		private AudioSystemData mAudioSystemData;
		
		/******************************************************************
       		 * Constructor is protected to make sure no one outside of this
       		 * class can create an instance of this class
       		 ******************************************************************/
    		protected AudioSystem()
    		{
			// init
			Reset();
    		}
		
		/***********************************************
		 * Implement Singleton
		 ***********************************************/
		private static AudioSystem mInstance = null;
		
		public static AudioSystem GetInstance()
		{
			// The first call creates the instance, and Reset loads the settings asset.
			if (mInstance == null)
			{
			    mInstance = new AudioSystem();
			}
			return mInstance;
		}
				
		public void Reset()
		{
	 		// generate a default AudioSystemData asset if one does not already exist
        		mAudioSystemData = Resources.Load<AudioSystemData>(AudioSystem.AssetDetails.RUNTIME_ASSET_NAME);
        		if (null == mAudioSystemData)
			{
				mAudioSystemData = AssetController.Create<AudioSystemData>(AudioSystem.AssetDetails.ASSET_LOCATION);	            			
			}		
		}
				
		/// <summary>
		/// Returns the first item whose ID equals audioID, or null when none matches.
		/// </summary>
		public AudioSystemDataItem GetAudioClipData(string audioID)
		{
			AudioSystemDataItem audioData = null;
			foreach (AudioSystemDataItem item in mAudioSystemData.AudioData)
			{
				if (audioID == item.ID)
				{
					audioData = item;
					break;
				}
			}
			return audioData;
		}
    	}
}
