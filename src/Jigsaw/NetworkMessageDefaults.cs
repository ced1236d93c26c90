namespace Jigsaw
{
    /// <summary>
    /// This class defines network message defaults.  For example, on the client-side, when the message
    /// ID is recorded, it is compared against the invalid message ID.  If the message IDs are the same,
    /// the message has not been changed - otherwise, it has.
    /// </summary>
    public class NetworkMessageDefaults
    {
        // Defines an invalid integer
        public static int INVALID_INTEGER = -1;

        // Defines an invalid string.
        public static string INVALID_STRING = "Invalid";

        /// <summary>
        /// All members are static and assignable, so changing INVALID_INTEGER changes what every
        /// message treats as unset.
        /// </summary>
        public NetworkMessageDefaults()
        {

        }
    }
}
