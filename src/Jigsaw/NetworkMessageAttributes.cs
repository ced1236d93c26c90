using System;

namespace Jigsaw
{
    /// <summary>
    /// This class defines an attribute to classes to specify that they are requests from a client to the
    /// server. Valid from the client to the server.  This attribute is a marker for handling messages 
    /// that are received from a client.
    /// </summary>
    public class ServerRequestMessage : Attribute
    {
        /// <summary>
        /// A marker attribute: only its presence on a class carries meaning.
        /// </summary>
        public ServerRequestMessage()
        {
        }
    }

    /// <summary>
    /// This class defines an attribute to classes to specify that they are responses from the server to
    /// the client.  Valid from the server to a client.  This attribute is a marker for handling 
    /// messages that are received from the server.
    /// </summary>
    public class ServerResponseMessage : Attribute
    {
        /// <summary>
        /// A marker attribute like ServerRequestMessage, with no data of its own.
        /// </summary>
        public ServerResponseMessage()
        {
        }
    }
}
