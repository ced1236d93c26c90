using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Jigsaw;

/// <summary>
/// This class handles network messages that are sent/received over the network.
/// All serializable NetworkMessageData objects are encrypted with AES and base64 and sent
/// via a single RPC call.  This is to avoid potential problem with changing versions (which would
/// cause a change to the number of parameters that an RPC call accepts) and to derive as much
/// flexibility as possible for future expansion.
/// </summary>
public class NetworkManager : MonoBehaviour 
{
    /// <summary>
    /// This enumeration defines the different connection states for the network.
    /// </summary>
    private enum ConnectionState : int
    {
        /// <summary>
        /// Idle moves to Connecting when a connection starts, then to Success or Failed. A
        /// disconnect returns to Idle.
        /// </summary>
        Connection_Idle = 0,
        Connection_Connecting,
        Connection_Success,
        Connection_Failed
    }

    /// <summary>
    /// This constant defines the RPC method to trigger when notifying a peer of a network
    /// message. All network messages are routed through this method rather than creating
    /// a new method for each RPC type.  We use this defined constant, rather than defining
    /// the method directly with the [RPC] attribute for direct invocation was we need to invoke
    /// this method using Network.RPC().  This coding convention in addition to the corresponding
    /// NetworkManager.SendNetworkMessage() are the only two methods that need to be updated
    /// if this RPC call changes.
    /// </summary>
    private static string RPC_METHOD = "HandleMessage";

    /// <summary>
    /// The singleton instance of this class.
    /// </summary>
    private static NetworkManager mInstance;

    /// <summary>
    /// The network system defining network data used by the game.
    /// </summary>
    private NetworkSystem mNetworkSystem;

    /// <summary>
    /// The network view to send messages through and to receive messages.
    /// </summary>
    private NetworkView mNetworkView;

    /// <summary>
    /// The network message dispatcher to dispatch messages through.
    /// </summary>
    private NetworkMessageDispatcher mNetworkMessageDispatcher;

    /// <summary>
    /// The object used to handle message security.
    /// </summary>
    private NetworkMessageSecurity mNetworkMessageSecurity;

    /// <summary>
    /// The last network connection error received by the network manager.
    /// </summary>
    private NetworkConnectionError mLastNetworkConnectionError;

    /// <summary>
    /// The current connection state of the network.
    /// </summary>
    private ConnectionState mConnectionState;

    /// <summary>
    /// Gets the singleton instance of the network manager.
    /// </summary>
    /// <returns>The singleton instance of the network manager.</returns>
    public static NetworkManager GetInstance()
    {
        // Returns null before any NetworkManager has run Awake.
        DEBUG.ASSERT(null != mInstance, "Network Manager not initialized!");
        return mInstance;
    }

    /// <summary>
    /// This function initializes the network manager.  If the network manager
    /// already exists when this method is called, the object is destroyed.
    /// </summary>
    public void Awake()
    {
        // The first Awake wins. A later duplicate destroys its whole GameObject, including any
        // other components on it.
        if (null == mInstance)
        {
            // Set the singleton instance
            mInstance = this;

            // Get the network system
            mNetworkSystem = NetworkSystem.GetInstance();

            // Get the network view to send messages with
            mNetworkView = GetComponent<NetworkView>();

            mConnectionState = ConnectionState.Connection_Idle;

            // The view is required both to send and to receive the HandleMessage RPC. The security
            // object created next takes its key, IV and flag from the network system at this
            // point.
            DEBUG.ASSERT(null != mNetworkView, "No network view found!");

            // Create the message security object
            mNetworkMessageSecurity = new NetworkMessageSecurity(mNetworkSystem);

            // Set the name of this object to its class Network Manager name
            gameObject.name = GetType().ToString();

            // Make this a root object
            GameObject.DontDestroyOnLoad(transform.gameObject);
        }
        else
        {
            // We already have a network manager, so destroy this one
            GameObject.DestroyImmediate(this.transform.gameObject);
        }
    }

    /// <summary>
    /// This function sets the message dispatcher to use when dispatching network messages.
    /// </summary>
    /// <param name="messageDispatcher">The message dispatcher with network messages to be invoked.</param>
    public void SetMessageDispatcher(NetworkMessageDispatcher messageDispatcher)
    {
        // Must be set before any message arrives, because HandleMessage calls the dispatcher
        // without a null check.
        mNetworkMessageDispatcher = messageDispatcher;
        mNetworkMessageDispatcher.SetNetworkManager(this);
    }

    /// <summary>
    /// This function returns the network system used by the network manager to manage
    /// network and encryption data.
    /// </summary>
    /// <returns>The network system associated with this network manager.</returns>
    public NetworkSystem GetNetworkSystem()
    {
        return mNetworkSystem;
    }

    /// <summary>
    /// Initializes the network manager with server or client data from the network system.
    /// </summary>
    public void Initialize()
    {
        // Stays Connecting until a Unity callback reports the result. Only an immediate error is
        // marked Failed here.
        mConnectionState = ConnectionState.Connection_Connecting;

        // Get the port from the network system
        int serverPort = mNetworkSystem.GetServerPort();

        // Are we the server?
        if (mNetworkSystem.IsServer())
        {
            mLastNetworkConnectionError = Network.InitializeServer(mNetworkSystem.GetServerMaxConnections(), 
                                                                   serverPort, 
                                                                   mNetworkSystem.IsServerUseNat());

            DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Server initializing on port {0} : Error {1}",
                       serverPort,
                       mLastNetworkConnectionError);
        }
        // Otherwise we are the client
        else
        {
            // Get the IP (look for local/if we are the server host, this is set to local and not anything else)
            string serverIP = mNetworkSystem.IsServerLocal() ? 
                                    "localhost" : 
                                    mNetworkSystem.GetServerIP();

            // A local server is reached through "localhost" instead of the configured IP.
            mLastNetworkConnectionError = Network.Connect(serverIP, serverPort);

            DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Client connecting to IP {0} port {1} : Error {2}",
                       serverIP,
                       serverPort,
                       mLastNetworkConnectionError);
        }

        // NoError only means the attempt started. Success is reported by OnServerInitialized or
        // OnConnectedToServer.
        if (NetworkConnectionError.NoError != mLastNetworkConnectionError)
        {
            mConnectionState = ConnectionState.Connection_Failed;
        }
    }

    /// <summary>
    /// Initializes the network manger with server data.
    /// </summary>
    /// <param name="maxConnections">The max number of connections for the server.</param>
    /// <param name="serverPort">The port to use for the server.</param>
    /// <param name="useNat">True if the server should use the NAT functionality.</param>
    public void InitializeServer(int maxConnections, int serverPort, bool useNat)
    {
        // Same state handling as Initialize, with the server settings passed in.
        mConnectionState = ConnectionState.Connection_Connecting;

        mLastNetworkConnectionError = Network.InitializeServer(maxConnections,
                                                               serverPort,
                                                               useNat);

        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Server initializing on port {0} : Error {1}",
                   serverPort,
                   mLastNetworkConnectionError);

        if (NetworkConnectionError.NoError != mLastNetworkConnectionError)
        {
            mConnectionState = ConnectionState.Connection_Failed;
        }
    }

    /// <summary>
    /// Initializes the network manager with client data.
    /// </summary>
    /// <param name="serverIP">The client's server IP to connect to.</param>
    /// <param name="serverPort">The port to connect to the server host.</param>
    public void InitializeClient(string serverIP, int serverPort)
    {
        // Same state handling as Initialize, with the address passed in.
        mConnectionState = ConnectionState.Connection_Connecting;

        mLastNetworkConnectionError = Network.Connect(serverIP, 
                                                      serverPort);

        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Client connecting to IP {0} port {1} : Error {2}",
                   serverIP,
                   serverPort,
                   mLastNetworkConnectionError);

        if (NetworkConnectionError.NoError != mLastNetworkConnectionError)
        {
            mConnectionState = ConnectionState.Connection_Failed;
        }
    }

    /// <summary>
    /// Initializes the network manager with client data.
    /// </summary>
    /// <param name="serverHost">The client's server to connect to.</param>
    /// <param name="serverPassword">The password for the server.</param>
    public void InitializeClient(HostData serverHost, string serverPassword)
    {
        // Same state handling as Initialize, using a host entry and password.
        mConnectionState = ConnectionState.Connection_Connecting;

        mLastNetworkConnectionError = Network.Connect(serverHost,
                                                      serverPassword);

        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Client connecting to HostData IP {0} port {1} : Error {2}",
                   serverHost.ip,
                   serverHost.port,
                   mLastNetworkConnectionError);

        if (NetworkConnectionError.NoError != mLastNetworkConnectionError)
        {
            mConnectionState = ConnectionState.Connection_Failed;
        }
    }

    /// <summary>
    /// This function returns the last received NetworkConnectionError received on this network.
    /// </summary>
    /// <returns>The NetworkConnectionError retrieved.</returns>
    public NetworkConnectionError GetConnectionError()
    {
        return mLastNetworkConnectionError;
    }

    /// <summary>
    /// Sends the specified network message via an RPC to peer(s) using the RPCMode from/of the local
    /// NetworkView.
    /// </summary>
    /// <param name="rpcMode">The RPCMode to use (to whom to send the message).</param>
    /// <param name="networkMessage">The network message to send.</param>
    public void SendNetworkMessage(RPCMode rpcMode, NetworkMessage networkMessage)
    {
        // Each message travels as two RPC arguments, the message version and the serialized bytes.
        // The version lets the receiver reject a message before decrypting it.
        mNetworkView.RPC(RPC_METHOD,
                         rpcMode,
                         mNetworkSystem.GetNetworkMessageVersion(),
                         mNetworkMessageSecurity.SerializeData(networkMessage.GetData()));
    }

    /// <summary>
    /// Sends the specified network message via an RPC to to a specified peer.
    /// </summary>
    /// <param name="networkPlayer">The peer to send the message to.</param>
    /// <param name="networkMessage">The network message to send.</param>
    public void SendNetworkMessage(NetworkPlayer networkPlayer, NetworkMessage networkMessage)
    {
        // Same payload as the broadcast overload, but sent to a single peer.
        mNetworkView.RPC(RPC_METHOD,
                         networkPlayer,
                         mNetworkSystem.GetNetworkMessageVersion(),
                         mNetworkMessageSecurity.SerializeData(networkMessage.GetData()));
    }

    /// <summary>
    /// This function returns whether or not we are still trying to connect to a server.
    /// </summary>
    /// <returns>True for still connecting, false otherwise.</returns>
    public bool IsConnecting()
    {
        // Both Idle and Failed count as not connecting.
        return ConnectionState.Connection_Connecting == mConnectionState;
    }

    /// <summary>
    /// This function returns whether or not we have successfully connected to a server.
    /// </summary>
    /// <returns>True for connected, false otherwise.</returns>
    public bool IsConnected()
    {
        // Both Idle and Failed count as not connected.
        return ConnectionState.Connection_Success == mConnectionState;
    }

    /// <summary>
    /// Destroys the network manager's managed object and associated members by disconnecting from the server
    /// peer network.
    /// </summary>
    public void Destroy()
    {
        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Disconnecting network connection");
        // The state returns to Idle through OnDisconnectedFromServer, not here.
        Network.Disconnect();
    }

    /// <summary>
    /// Unity's callback for whenever the server is initialized and ready to use and for connectivity
    /// to clients.
    /// </summary>
    void OnServerInitialized()
    {
        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Server initialized on port: {0}", mNetworkSystem.GetServerPort());

        mConnectionState = ConnectionState.Connection_Success;
    }

    /// <summary>
    /// Unity's callback for whenever a client successfully connnects to a server.
    /// </summary>
    void OnConnectedToServer()
    {
        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Client successfully connected to server");

        mConnectionState = ConnectionState.Connection_Success;
    }

    /// <summary>
    /// Unity's callback for whenever a peer disconnects from the server.
    /// </summary>
    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Disconnected from server: cause {0}", info);

        mConnectionState = ConnectionState.Connection_Idle;
    }

    /// <summary>
    /// Unity's callback for whenever a client fails to connect to a server.
    /// </summary>
    /// <param name="error">The failure error encountered.</param>
    void OnFailedToConnect(NetworkConnectionError error)
    {
        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Client failed to connect to server: error {0}", error);

        mConnectionState = ConnectionState.Connection_Failed;
    }

    /// <summary>
    /// Unity's callback for whenever a peer connects to the server.
    /// </summary>
    /// <param name="networkPlayer">The peer that connected.</param>
    void OnPlayerConnected(NetworkPlayer networkPlayer)
    {
        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Player connected {0}", networkPlayer.guid);
    }

    /// <summary>
    /// Unity's callback for whenever a peer disconnects from the server.
    /// </summary>
    /// <param name="networkPlayer">The peer that disconnected.</param>
    void OnPlayerDisconnected(NetworkPlayer networkPlayer)
    {
        // Clearing the peer's buffered RPCs and objects keeps players who join later from
        // receiving them.
        DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Player disconnected {0}", networkPlayer.guid);

        // Remove the player's RPC calls list
        Network.RemoveRPCs(networkPlayer);

        // Remove the player's network created objects
        Network.DestroyPlayerObjects(networkPlayer);
    }

    /// <summary>
    /// This is the method invoked by all RPC calls.  This RPC call passes a network message version, followed
    /// by the encrypted and encoded message data (see NetworkManager.SendNetworkMessage() for the RPC caller) 
    /// to conserve network bandwidth.
    /// </summary>
    /// <param name="messageVersion">The version of the message; used to validate the message.</param>
    /// <param name="messageData">The encoded and encrypted network message data.</param>
    /// <param name="senderInfo">The RPC callers network information data.</param>
    [RPC]
    void HandleMessage( int messageVersion, byte[] messageData, NetworkMessageInfo senderInfo)
    {
        // Messages with a rejected version are dropped silently, before any decryption.
        if (mNetworkMessageDispatcher.ConfirmMessageVersionValid(messageVersion))
        {
            // Decrypt the provided message data
            NetworkMessage networkMessage = new NetworkMessage();
            // Deserialization errors other than IOException escape this RPC handler. After an
            // IOException the dispatcher receives a message with null data.
            networkMessage.SetData(mNetworkMessageSecurity.DeserializeData(messageData));

            // Start with the root dispatcher
            StartCoroutine(mNetworkMessageDispatcher.HandleMessage(networkMessage, senderInfo));
        }
    }

}
