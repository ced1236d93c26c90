using UnityEngine;
using System.Collections;

namespace Jigsaw
{
    /// <summary>
    /// This class defines the base class for all network message handlers.
    /// </summary>
    public abstract class MessageHandlerBase
    {
        /// <summary>
        /// This member holds the network message dispatcher that was dispatching this message.
        /// </summary>
        private NetworkMessageDispatcher mMessageDispatcher;

        /// <summary>
        /// Message constructor.
        /// </summary>
        protected MessageHandlerBase()
        {

        }

        /// <summary>
        /// This function sets the message dispatcher responsible for dispatching this message.
        /// </summary>
        /// <param name="messageDispatcher">The message dispatcher responsible for handling this message.</param>
        public void SetMessageDispatcher(NetworkMessageDispatcher messageDispatcher)
        {
            // Null until this is called, so subclasses should not read GetMessageDispatcher before
            // it has been set.
            mMessageDispatcher = messageDispatcher;
        }

        /// <summary>
        /// Returns the message dispatcher for this message handler.
        /// </summary>
        /// <returns>The message dispatcher for this message handler.</returns>
        protected NetworkMessageDispatcher GetMessageDispatcher()
        {
            // Returns null if SetMessageDispatcher has not been called.
            return mMessageDispatcher;
        }

        /// <summary>
        /// This function handles a network message that has been received.
        /// </summary>
        /// <param name="networkMessage">The network message received.</param>
        /// <param name="senderInfo">The information about the sender of the network message.</param>
        /// <returns>An enumeration to represent the functionality of the method.</returns>
        abstract public System.Collections.IEnumerator HandleMessage(NetworkMessage networkMessage, UnityEngine.NetworkMessageInfo senderInfo);
    }
}
