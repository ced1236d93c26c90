namespace Jigsaw
{
    /// <summary>
    /// This class handles implementing a network message.
    /// </summary>
    public class NetworkMessage
    {
        /// <summary>
        /// The data held by this network message.
        /// </summary>
        private NetworkMessageData mNetworkMessageData;

        /// <summary>
        /// Default constructor - creates an empty network message.
        /// </summary>
        public NetworkMessage()
        {
            // With no data, GetMessageID returns INVALID_INTEGER and GetID returns "Unknown".
            mNetworkMessageData = null;
        }

        /// <summary>
        /// This function creates a network message using the specified messages data.
        /// </summary>
        /// <param name="messageData">The data for this message.</param>
        public NetworkMessage(NetworkMessageData messageData)
        {
            // The data object is held by reference, not copied.
            mNetworkMessageData = messageData;
        }

        /// <summary>
        /// This function returns the message data for this network message.
        /// </summary>
        /// <returns>The message data for this network message.</returns>
        public NetworkMessageData GetData()
        {
            return mNetworkMessageData;
        }

        /// <summary>
        /// This function sets the message data for this network message.
        /// </summary>
        /// <param name="messageData">The new message data for this network message.</param>
        public void SetData(NetworkMessageData messageData)
        {
            mNetworkMessageData = messageData;
        }

        /// <summary>
        /// This function returns the message ID for this network message.
        /// </summary>
        /// <returns>The message ID for the network message.</returns>
        public int GetMessageID()
        {
            // Returns -1 both when there is no data and when the data's ID was never changed from
            // its default.
            int msgID = NetworkMessageDefaults.INVALID_INTEGER;

            if (null != mNetworkMessageData)
            {
                msgID = mNetworkMessageData.MessageID;
            }

            return msgID;
        }

        /// <summary>
        /// This function returns a description for the type of network message this is.
        /// </summary>
        /// <returns>The message type for this network message.</returns>
        public string GetID()
        {
            string msgID = "Unknown";

            if (null != mNetworkMessageData)
            {
                // The full type name includes the namespace, and nested classes use the
                // Outer+Inner form.
                msgID = mNetworkMessageData.GetType().ToString();
            }

            return msgID;
        }
    }
}
