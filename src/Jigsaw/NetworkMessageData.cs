using System;

namespace Jigsaw
{
    /// <summary>
    /// This class defines the base class for the data to use with network messages.
    /// </summary>
    [Serializable]
    public abstract class NetworkMessageData
    {
        /// <summary>
        /// This member is used for confirming the validity of network messages.
        /// </summary>
        public int MessageID = NetworkMessageDefaults.INVALID_INTEGER;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected NetworkMessageData()
        {

        }
    }
}
