namespace Jigsaw
{
	/// <summary>
	/// Asset bundle data.
	/// </summary>
	[System.Serializable]
	public class AssetBundleData
	{
		/// Asset ID for a bundle
		public string BundleID = string.Empty;
		/// Asset bundle version
		public int BundleVersion = -1;

		/// <summary>
		/// A version of -1 is the field default, used when no version has been given.
		/// </summary>
		public AssetBundleData( string bundleID, int bundleVersion )
		{
			BundleID = bundleID;
			BundleVersion = bundleVersion;
		}
	};

} // namespace Jigsaw
