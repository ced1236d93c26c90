using UnityEngine;

/// <summary>
/// Wrapper for NETWORKMANAGER
/// </summary>
public class NETMAN
{
    /// <summary>
    /// Initializes the network manager instance with a message dispatcher for network protocol handling.  This
    /// should be called once in the application to prepare network communication.
    /// </summary>
    /// <param name="messageDispatcher">
    /// The application's network message dispatcher
    /// </param>
    public static void INIT(Jigsaw.NetworkMessageDispatcher messageDispatcher)
    {
        // The manager is kept once, so a second INIT is rejected rather than replacing the
        // dispatcher.
        if(null == mNetworkManager)
        {
            // NetworkSystem must be initialized before the NetworkManager instance is fetched.
            Jigsaw.NetworkSystem.GetInstance().Initialize();

            mNetworkManager = NetworkManager.GetInstance();
            if( null != mNetworkManager )
            {
                mNetworkManager.SetMessageDispatcher(messageDispatcher);
            }
            else
            {
                // When the fetch fails the field stays null, so a later INIT tries again and every
                // other call does nothing.
                DEBUG.FAIL("NetworkManager instance is null!");
            }
        }
        else
        {
            // A repeat call leaves the existing manager and its dispatcher unchanged.
            DEBUG.ASSERT(false, "Already initialized NETMAN!");
        }
    }

    /// <summary>
    /// Sets up the client as either server or a client based on the playMode of the network
    /// manager that was defined at application startup.
    /// </summary>
    public static void CONNECT()
    {
        // Every call below is silently ignored until INIT has succeeded.
        if(null != mNetworkManager)
        {
            DEBUG.LOGC(Jigsaw.DebugSystem.DefaultChannels.LOG_NET, "Initializing network connection");
            // Server or client mode is chosen inside the manager, not here.
            mNetworkManager.Initialize();
        }
    }

    /// <summary>
    /// Sets up the current device as a server with the specified settings.  This will allow the application
    /// to accept connections over the network from clients.
    /// </summary>
    /// <param name="serverConnections">
    /// The num connections supported by the server in the stateAsServer
    /// </param>
    /// <param name="serverPort">
    /// The port to open in the stateAsServer for connections
    /// </param>
    /// <param name="useNat">
    /// True if the connection should be set for servers behind a nat firewall
    /// </param>
    public static void CONNECT_SERVER(int serverConnections, int serverPort, bool useNat)
    {
        if (null != mNetworkManager)
        {
            DEBUG.LOGC(Jigsaw.DebugSystem.DefaultChannels.LOG_NET, "Initializing network connection - connecting server");
            // The arguments are passed on without any range checks here.
            mNetworkManager.InitializeServer(serverConnections, serverPort, useNat);
        }
    }

    /// <summary>
    /// Sets up the client as a client to connect to the server with the specified ip and port.
    /// </summary>
    /// <param name="serverIP">
    /// The IP address of the server to connect the client to
    /// </param>
    /// <param name="serverPort">
    /// The port of the server to connect the client to
    /// </param>
    public static void CONNECT_CLIENT(string serverIP, int serverPort)
    {
        if (null != mNetworkManager)
        {
            DEBUG.LOGC(Jigsaw.DebugSystem.DefaultChannels.LOG_NET, "Initializing network connection - connecting to server");
            mNetworkManager.InitializeClient(serverIP, serverPort);
        }
    }

    /// <summary>
    /// Sets up the client as a client to connect to the server for an existing server game instance.
    /// </summary>
    /// <param name="hostData">
    /// A host data instance containing server connection data of a networked game to join
    /// </param>
    /// <param name="password">
    /// A password required to join the game, if applicable
    /// </param>
    public static void CONNECT_CLIENT_GAME(HostData hostData, string password)
    {
        if (null != mNetworkManager)
        {
            DEBUG.LOGC(Jigsaw.DebugSystem.DefaultChannels.LOG_NET, "Initializing network connection - connecting client to game server");
            mNetworkManager.InitializeClient(hostData, password);
        }
    }

    /// <summary>
    /// Indicates if the current network state is attempting to connect (i.e. client attempting to join
    /// a server game instance)
    /// </summary>
    /// <returns>
    /// True if a connection attempt is being made
    /// </returns>
    public static bool IS_CONNECTING()
    {
        // Returns false while INIT has not yet succeeded.
        bool isConnecting = false;
        if(null != mNetworkManager)
        {
            isConnecting = mNetworkManager.IsConnecting();
        }
        return isConnecting;
    }

    /// <summary>
    /// Indicates if the current network state has a valid connection to send network communication to
    /// </summary>
    /// <returns>
    /// True if the current network state has a valid connection
    /// </returns>
    public static bool IS_CONNECTED()
    {
        // Returns false while INIT has not yet succeeded, which is the same result as having no
        // connection.
        bool isConnected = false;
        if(null != mNetworkManager)
        {
            isConnected = mNetworkManager.IsConnected();
        }
        return isConnected;
    }

    /// <summary>
    /// Sends a network message to other active connections depending on the rpcMode.  Valid rpcModes include
    /// Server, All, Others, and Group (which must be setup prior to sending Group messages).
    /// </summary>
    /// <param name="rpcMode">
    /// The rpcMode of the message, which indicates how it will be distributed
    /// </param>
    /// <param name="networkMessageData">
    /// A network communication object with data to transmit
    /// </param>
    public static void SEND(RPCMode rpcMode, Jigsaw.NetworkMessageData networkMessageData)
    {
        if (null != mNetworkManager)
        {
            // networkMessageData must not be null, because GetType is called on it before the
            // send.
            DEBUG.LOGC(Jigsaw.DebugSystem.DefaultChannels.LOG_NET, "Sending message {0}", networkMessageData.GetType().ToString());
            // Each call wraps the data in a new NetworkMessage.
            mNetworkManager.SendNetworkMessage(rpcMode, new Jigsaw.NetworkMessage(networkMessageData));
        }
    }

    /// <summary>
    /// Sends a network message to a specific target as specified by the client ID of the connection
    /// </summary>
    /// <param name="networkPlayer">
    /// A target connection to receive this message
    /// </param>
    /// <param name="networkMessageData">
    /// A network communication object with data to transmit
    /// </param>
    public static void SEND(NetworkPlayer networkPlayer, Jigsaw.NetworkMessageData networkMessageData)
    {
        if (null != mNetworkManager)
        {
            // networkMessageData must not be null, because GetType is called on it before the
            // send.
            DEBUG.LOGC(Jigsaw.DebugSystem.DefaultChannels.LOG_NET, "Sending message to player {0}", networkMessageData.GetType().ToString());
            mNetworkManager.SendNetworkMessage(networkPlayer, new Jigsaw.NetworkMessage(networkMessageData));
        }
    }

    /// <summary>
    /// Disconnects the connection for the current network state
    /// </summary>
    public static void DISCONNECT()
    {
        if (null != mNetworkManager)
        {
            DEBUG.LOGC(Jigsaw.DebugSystem.DefaultChannels.LOG_NET, "Tearing down network connection");
            // mNetworkManager is still set after this, so INIT cannot be called again, but CONNECT
            // calls will reach the same manager.
            mNetworkManager.Destroy();
        }
    }

    /// <summary>
    /// Null means INIT has not succeeded, and every wrapper checks for this.
    /// </summary>
    private static NetworkManager mNetworkManager = null;
}
