/*
 * A ScriptableObject asset that stores network settings: whether this instance acts as server and
 * whether that server is local, the maximum number of connections, the port, NAT use, the IP
 * address, the message version, and a security switch with key and IV strings.
 */
using UnityEngine;

namespace Jigsaw
{
    public class NetworkSystemData : ScriptableObject 
    {
        public bool     IsServer = false;
        public bool     IsServerLocal = false;
        public int      ServerMaxConnections = 0;
        public int      ServerPort = 0;
        public bool     ServerUseNat = false;
        public string   ServerIP = string.Empty;
        public int      NetworkMessageVersion = 0;
        public bool     SecurityEnabled = false;
        public string   NetworkKey = string.Empty;
        public string   NetworkIV = string.Empty;
    }
}
