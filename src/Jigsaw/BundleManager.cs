using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Jigsaw
{
	/// <summary>
	/// Handles loading of asset bundle data using built and uploaded manifest data. Should be added as a game object within the scene
	/// </summary>
	public class BundleManager : MonoBehaviour
	{
	// <---------------------------------- Inspector interface ----------------------------------> 
		public string AssetLocation = string.Empty;
	// <---------------------------------- Inspector interface ---------------------------------->


	// <---------------------------------- Singleton implementation ---------------------------------->
		private static BundleManager mInstance;
	// <---------------------------------- Singleton implementation ---------------------------------->

		/// <summary>
		/// Awake this instance.
		/// </summary>
		public void Awake()
		{
			mInstance = this;

			mBundleReferences = new Dictionary<string, AssetBundle>();
			mBundleVersions = new Dictionary<string, int>();

            // The bundles sit in a folder named for the platform the game is built for.
            string platformString = "pc";
#if UNITY_ANDROID
            platformString = "android";
#elif UNITY_IOS
            platformString = "ios";
#endif

			mAssetLocationBase = string.Format( "{0}/{1}", AssetLocation, platformString );
		}

		/// <summary>
		/// Returns the singleton instance.
		/// </summary>
		public static BundleManager GetInstance()
		{
			return mInstance;
		}

		/// <summary>
		/// Refreshes the asset bundle manifest data.
		/// </summary>
		public void RefreshManifest()
		{
			StartCoroutine( DoGetManifest() );
		}

		/// <summary>
		/// Starts the process to load asset bundle data based on the bundle identifier supplied
		/// </summary>
		/// <param name="bundleID">
		/// String identifier for the asset bundle
		/// </param>
		public void StartLoadData( string bundleID )
		{
			StartCoroutine( DoBundleLoad( bundleID ) );
		}

		/// <summary>
		/// Determines whether is the specified asset bundle data is the latest version as extracted from the
		/// master manifest
		/// </summary>
		/// <returns>
		/// True if the version of the asset bundle data matches the version in the master manifest
		/// </returns>
		/// <param name='bundleID'>
		/// Bundle identifier to test.
		/// </param>
		public bool IsDataLatest( string bundleID )
		{
			bool isLatest = false;
			// Until the manifest has loaded there are no versions, so every ID asserts and returns
			// false.
			if( mBundleVersions.ContainsKey( bundleID ) )
			{
				int bundleVersion = mBundleVersions[ bundleID ];
				string bundleURL = GenerateAssetPath( bundleID );
				// Being cached is not enough, because the bundle must also be loaded in memory to
				// count as latest.
				isLatest = Caching.IsVersionCached( bundleURL, bundleVersion );

				if( isLatest )
				{
					isLatest = IsDataAvailable( bundleID );
				}
				
			}
			else
			{
                DEBUG.ASSERT( false, "No bundle ID {0} in master manifest!", bundleID );	
			}
			return isLatest;
		}

		/// <summary>
		/// Determines whether asset bundle data is available by bundle identifier.
		/// </summary>
		/// <returns>
		/// True if the asset bundle is loaded (reference is available).
		/// </returns>
		/// <param name='bundleID'>
		/// String identifier for the asset bundle.
		/// </param>
		public bool IsDataAvailable( string bundleID )
		{
			return mBundleReferences.ContainsKey( bundleID );
		}

		/// <summary>
		/// Resets the asset bundle data.
		/// </summary>
		public void ResetData( string bundleID )
		{
			if( mBundleReferences.ContainsKey( bundleID ) )
			{
				AssetBundle bundleRef = mBundleReferences[ bundleID ];
				// Passing false unloads the bundle data but keeps any assets already loaded from
				// it.
				bundleRef.Unload( false );
				mBundleReferences.Remove( bundleID );
			}
		}

		/// <summary>
		/// Returns the asset bundle data.
		/// </summary>
		/// <returns>
		/// Returns the asset bundle data.  Will return null if the data is unavailable.
		/// </returns>
		public AssetBundle GetData( string bundleID )
		{
			AssetBundle bundleData = null;
			if( mBundleReferences.ContainsKey( bundleID ) )
			{
				bundleData = mBundleReferences[ bundleID ];
			}
			return bundleData;
		}

		private string GenerateAssetPath( string assetID )
		{
			// Both the manifest and the bundles use the same path form of base/ID.
			string path = string.Format( "{0}/{1}", mAssetLocationBase, assetID );
			return path;
		}

		private IEnumerator DoGetManifest()
		{
			string manifestURL = GenerateAssetPath( MANIFEST_ID );
			using( WWW www = new WWW( manifestURL ) )
			{
				yield return www;

				if( null != www.error )
				{
					DEBUG.LOG( "[DoGetManifest] WWW download had an error: " + www.error );
				}
				else
				{
					UpdateManifest( www.text );
					DEBUG.LOG( "[DoGetManifest] WWW download download successful!" );
				}

				// The using block also disposes www, so this call is a second dispose.
				www.Dispose();
			}

		}

		private void UpdateManifest( string manifestText )
		{
			DEBUG.LOG( manifestText );
			// Versions from earlier loads are dropped, so only IDs in this manifest stay loadable.
			mBundleVersions.Clear();

			// Split on ';'
			string[] manifestDataSplit = manifestText.Split( ';' );
			foreach( string bundleDataString in manifestDataSplit )
			{
				string cleanString = bundleDataString.Trim();
				if( 0 < cleanString.Length )
				{
					string[] splitData = cleanString.Split( ':' );
					if( 2 == splitData.Length )
					{
						DEBUG.LOG( "[UpdateManifest] bundleData.ID {0} Ver {1}", splitData[ 0 ], splitData[ 1 ] );
						// A duplicate ID throws in Add, and a version that is not a number throws
						// in ToInt32.
						mBundleVersions.Add( splitData[ 0 ], System.Convert.ToInt32( splitData[ 1 ] ) );
					}
					else
					{
						DEBUG.ASSERT( false, "Bundle data string is not valid : {0}", cleanString );
					}
				}
			}
		}

		private IEnumerator DoBundleLoad( string bundleID )
		{
			// An ID missing from the manifest is skipped without any message.
			if( mBundleVersions.ContainsKey( bundleID ) )
			{
				int bundleVersion = mBundleVersions[ bundleID ];

				// Wait for caching system to signal its ready
				while( Caching.ready == false )
				{
					yield return null;
				}

				string assetBundleURL = GenerateAssetPath( bundleID );
				// A version higher than the cached one forces a fresh download.
				using( WWW www = WWW.LoadFromCacheOrDownload( assetBundleURL, bundleVersion ) )
				{
					yield return www;

					if( null != www.error )
					{
						DEBUG.LOG( "WWW download had an error: " + www.error );
					}
					else
					{
						// The old bundle is unloaded before the new one is stored, which prevents
						// a duplicate key in Add.
						ResetData( bundleID );
						mBundleReferences.Add( bundleID, www.assetBundle );
						DEBUG.LOG( "WWW download download successful!" );
					}

					www.Dispose();
				}
			}
		}

		// Private members
		private static string MANIFEST_ID = "MasterManifest.txt";
		private Dictionary<string, AssetBundle> mBundleReferences = null;
		private Dictionary<string, int> mBundleVersions = null;
		private string mAssetLocationBase = string.Empty;
	};

}
