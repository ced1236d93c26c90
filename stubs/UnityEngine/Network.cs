// Stand-in for the game engine's legacy networking, as a loopback inside this process: a server is a
// port registered here, a client reaches only a server of this process on that port, and an RPC is
// delivered to the [RPC] method of the NetworkView's own object. Nothing leaves this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError = 0,
        ConnectionFailed = 15
    }

    public enum NetworkDisconnection
    {
        LostConnection = 20,
        Disconnected = 19
    }

    public enum RPCMode
    {
        Server = 0,
        Others = 1,
        OthersBuffered = 5,
        All = 2,
        AllBuffered = 6
    }

    public struct NetworkPlayer
    {
        public string guid { get; internal set; }
    }

    public struct NetworkMessageInfo
    {
        public NetworkPlayer sender { get; internal set; }
    }

    public class HostData
    {
        public string[] ip;
        public int port;
    }

    public static class Network
    {
        private static HashSet<int> mServerPorts = new HashSet<int>();

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            mServerPorts.Add(listenPort);
            Engine.mNextFrame.Add(() => Engine.Broadcast("OnServerInitialized"));
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            if (mServerPorts.Contains(remotePort))
            {
                Engine.mNextFrame.Add(() => Engine.Broadcast("OnConnectedToServer"));
            }
            else
            {
                Engine.mNextFrame.Add(() => Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
            }
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(HostData hostData, string password)
        {
            return Connect(hostData.ip.FirstOrDefault(), hostData.port);
        }

        public static void Disconnect()
        {
            if (0 < mServerPorts.Count)
            {
                mServerPorts.Clear();
                Engine.mNextFrame.Add(() => Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
            }
        }

        /// <summary>
        /// Both bodies are empty in this stub, so nothing buffered or spawned is removed.
        /// </summary>
        public static void RemoveRPCs(NetworkPlayer playerToRemove)
        {
        }

        public static void DestroyPlayerObjects(NetworkPlayer playerToRemove)
        {
        }
    }

    public class NetworkView : Behaviour
    {
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            // The mode and the target are ignored: every RPC runs only on this object's own
            // components, including RPCMode.Others, which Unity's legacy networking does not
            // deliver to the caller.
            Deliver(name, args);
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            Deliver(name, args);
        }

        /// <summary>
        /// Calls the [RPC] method of that name on this object's components, the sender info last.
        /// </summary>
        private void Deliver(string name, object[] args)
        {
            object[] withInfo = args.Concat(new object[] { new NetworkMessageInfo { sender = new NetworkPlayer { guid = "0" } } }).ToArray();
            foreach (Component component in gameObject.mComponents.ToList())
            {
                MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (null != method && method.IsDefined(typeof(RPC), false))
                {
                    try
                    {
                        method.Invoke(component, withInfo.Take(method.GetParameters().Length).ToArray());
                    }
                    catch (TargetInvocationException exception)
                    {
                        Engine.LogException(exception.InnerException);
                    }
                }
            }
        }
    }
}
