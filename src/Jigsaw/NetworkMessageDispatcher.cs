using UnityEngine;
using System.Collections.Generic;

namespace Jigsaw
{
    /// <summary>
    /// This class handles dispatching network messages from the network layer.
    /// </summary>
    public abstract class NetworkMessageDispatcher
    {
        /// <summary>
        /// The network manager used to start coroutine methods; this is the NetworkManager
        /// used to interact with the network for this network layer.
        /// </summary>
        private NetworkManager mNetworkManager;

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected NetworkMessageDispatcher()
        {

        }

        /// <summary>
        /// This function returns the network manager for this network message dispatcher.
        /// This is the interface to the network that the message dispatcher, and by extension
        /// the internal network layers, present.
        /// </summary>
        /// <returns>The message dispatcher's network layer's network manager.</returns>
        public NetworkManager GetNetworkManager()
        {
            // Null until SetNetworkManager runs. NetworkManager.SetMessageDispatcher calls it when
            // this dispatcher is installed.
            return mNetworkManager;
        }

        /// <summary>
        /// This function sets the network manager for this handler.
        /// </summary>
        /// <param name="networkManager">The network manager used by this message handler.</param>
        public void SetNetworkManager(NetworkManager networkManager)
        {
            // Subclasses use this manager to send replies and to start coroutines.
            mNetworkManager = networkManager;
        }

        /// <summary>
        /// This function handles confirming the version of the message.
        /// </summary>
        /// <param name="messageVersion">The version of the message to confirm.</param>
        /// <returns>True for the version is valid, and false otherwise.</returns>
        abstract public bool ConfirmMessageVersionValid(int messageVersion);

        /// <summary>
        /// This function processes a network message that has come in from the server or from a client.
        /// This method must be overridden to implement specific network messages.
        /// </summary>
        /// <param name="networkMessage">The network message sent along the network.</param>
        /// <param name="senderInfo">The information about the sender of the network message.</param>
        /// <returns>An enumerator to iterate over the methods functionality.</returns>
        abstract public System.Collections.IEnumerator HandleMessage( NetworkMessage networkMessage, UnityEngine.NetworkMessageInfo senderInfo );
    }
}
