/*
 * Keeps one lazily created instance that serves network settings (server role, address, port,
 * connection limit, NAT, message version, security key and IV) from a data asset found through
 * Resources. The constructor calls Reset, which loads that asset, or creates it under
 * Assets/Resources when the load returns null. Each getter and setter reads or writes the asset's
 * field directly, so a change is seen by every caller of GetInstance. Initialize is a separate
 * step that loads the NetworkManager prefab and puts one copy into the scene.
 */
using UnityEngine;

namespace Jigsaw
{
    public class NetworkSystem
    {
        private class AssetDetails
        {
            public static string RUNTIME_ASSET_NAME = "Jigsaw_Gen/NetworkSystem";
            /// <summary>
            /// Built from the runtime name so a created asset lands where Resources.Load looks for
            /// it, giving Assets/Resources/Jigsaw_Gen/NetworkSystem.asset.
            /// </summary>
            public static string ASSET_LOCATION = string.Format("Assets/Resources/{0}.asset", RUNTIME_ASSET_NAME);
        };
        
        private class NetworkManagerResource
        {
            public static string RUNTIME_ASSET_NAME = "Jigsaw/Network/NetworkManager";
        };

        /// <summary>
        /// Created on the first GetInstance call and returned unchanged on every later call.
        /// </summary>
        private static NetworkSystem mInstance = null;
        private NetworkSystemData mNetworkSystemData;
        /// <summary>
        /// Holds the loaded prefab, not the scene copy that Instantiate returns; once it is set,
        /// Initialize treats the manager as already set up.
        /// </summary>
        private NetworkManager mNetworkManager;

        /// <summary>
        /// Protected so callers go through GetInstance; it runs Reset so the settings data exists
        /// before any getter or setter is used.
        /// </summary>
        protected NetworkSystem()
        {
            Reset();
        }

        public static NetworkSystem GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new NetworkSystem();
            }

            return mInstance;
        }

        public void Initialize()
        {
            if (mNetworkManager == null)
            {
                mNetworkManager = Resources.Load<NetworkManager>(NetworkManagerResource.RUNTIME_ASSET_NAME);
                UnityEngine.GameObject.Instantiate(mNetworkManager);
            }
            else
            {
                // A second call reports a failure instead of putting another manager into the
                // scene.
                DEBUG.FAIL("Already initialized network manager!");
            }
        }

        public void Reset()
        {
            // Reloads the settings asset each time this runs; mNetworkManager is left as it was.
            mNetworkSystemData = Resources.Load<NetworkSystemData>(AssetDetails.RUNTIME_ASSET_NAME);
            if (mNetworkSystemData == null)
            {
                mNetworkSystemData = AssetController.Create<NetworkSystemData>(AssetDetails.ASSET_LOCATION);
            }
        }

        public bool IsServer()
        {
            return mNetworkSystemData.IsServer;
        }

        public void SetIsServer(bool isServer)
        {
            mNetworkSystemData.IsServer = isServer;
        }

        public bool IsServerLocal()
        {
            return mNetworkSystemData.IsServerLocal;
        }

        public void SetIsServerLocal(bool isServerLocal)
        {
            mNetworkSystemData.IsServerLocal = isServerLocal;
        }

        public int GetServerMaxConnections()
        {
            return mNetworkSystemData.ServerMaxConnections;
        }

        public void SetServerMaxConnections(int maxConnections)
        {
            mNetworkSystemData.ServerMaxConnections = maxConnections;
        }

        public string GetServerIP()
        {
            return mNetworkSystemData.ServerIP;
        }

        public void SetServerIP(string serverIP)
        {
            mNetworkSystemData.ServerIP = serverIP;
        }

        public int GetServerPort()
        {
            return mNetworkSystemData.ServerPort;
        }

        public void SetServerPort(int serverPort)
        {
            mNetworkSystemData.ServerPort = serverPort;
        }

        public bool IsServerUseNat()
        {
            return mNetworkSystemData.ServerUseNat;
        }

        public void SetServerUseNat(bool useNat)
        {
            mNetworkSystemData.ServerUseNat = useNat;
        }

        public int GetNetworkMessageVersion()
        {
            return mNetworkSystemData.NetworkMessageVersion;
        }

        public void SetNetworkMessageVersion(int messageVersion)
        {
            mNetworkSystemData.NetworkMessageVersion = messageVersion;
        }

        public bool IsSecurityEnabled()
        {
            return mNetworkSystemData.SecurityEnabled;
        }

        public void SetSecurityEnabled(bool securityEnabled)
        {
            mNetworkSystemData.SecurityEnabled = securityEnabled;
        }

        public string GetNetworkKey()
        {
            // The key and the IV below are returned as the strings stored in the asset, with no
            // conversion here.
            return mNetworkSystemData.NetworkKey;
        }

        public void SetNetworkKey(string networkKey)
        {
            mNetworkSystemData.NetworkKey = networkKey;
        }

        public string GetNetworkIV()
        {
            return mNetworkSystemData.NetworkIV;
        }

        public void SetNetworkIV(string networkIV)
        {
            mNetworkSystemData.NetworkIV = networkIV;
        }
    };
};
