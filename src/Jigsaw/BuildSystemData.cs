using UnityEngine;
using System.Collections.Generic;

namespace Jigsaw
{
	/// <summary>
	/// Container for build settings, configurations, and asset bundle manifest information
	/// </summary>
	public class BuildSystemData : ScriptableObject
	{
		public bool AssetBundleEnablePC = true;
		public bool AssetBundleEnableAndroid = true;
		public bool AssetBundleEnableIOS = true;
		public bool AssetBundleEnableCompression = true;
		public string AssetBundleRootLocation = "AssetBundles";
		public List<AssetBundleData> AssetBundles = new List<AssetBundleData>();

		/// <summary>
		/// Returns the data associated with an asset bundle ID value.
		/// </summary>
		/// <param name="bundleID">
		/// String identifier for the asset bundle (can be defined inside of the unity editor).
		/// </param>
		/// <returns>
		/// The asset bundle data.
		/// </returns>
		public AssetBundleData GetBundleData( string bundleID )
		{
			// The first entry with a matching ID is returned, and null is returned when none
			// matches.
			AssetBundleData bundleRef = null;
			foreach( AssetBundleData testData in AssetBundles )
			{
				if( bundleID == testData.BundleID )
				{
					bundleRef = testData;
					break;
				}
			}
			return bundleRef;
		}
	};

} // namespace Jigsaw
