// Stand-in for the game maker's MessageCore network client: one TCP connection speaking MessageFrame, read on its own thread.
global using MessageCore;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace MessageCore
{
    public class NetworkClient
    {
        public enum ConnectionState
        {
            Disconnected,
            Connecting,
            Connected
        }

        // State-change handlers, told on the main thread (in ProcessMessages or ShutdownMessageProcessor).
        public static readonly Action<NetworkClient> DefaultHandler = c => Debug.Log("[NetworkClient] " + c.ConnectionName + ": " + c.CurConnectionState);
        public static readonly Action<NetworkClient> KOFLFGEMAMK = DefaultHandler;

        // Connected clients, most recent last; MessageSerializer sends through them.
        private static readonly List<NetworkClient> live = new List<NetworkClient>();
        private readonly MessageProcessor processor;
        private readonly Action<NetworkClient> handler;
        private readonly TcpClient tcp = new TcpClient { NoDelay = true };
        private readonly string host;
        private readonly int port;
        private readonly object writeLock = new object();
        private NetworkStream stream;
        private volatile bool closed;

        public string ConnectionName { get; }

        // The remote module: "ClientToLogin" is "login", "ClientToGameplay" "gameplay", "ClientToClusterControl" "clusterControl".
        public string ModuleName { get; }

        public ConnectionState CurConnectionState { get; private set; }

        private NetworkClient(MessageProcessor processor, string connectionName, string host, int port, Action<NetworkClient> handler)
        {
            this.processor = processor;
            this.handler = handler;
            this.host = host;
            this.port = port;
            ConnectionName = connectionName;
            ModuleName = connectionName.StartsWith("ClientTo") && connectionName.Length > 8 ? char.ToLowerInvariant(connectionName[8]) + connectionName.Substring(9) : connectionName;
            CurConnectionState = ConnectionState.Connecting;
        }

        // Starts connecting in the background; the two middle arguments are accepted as the callers give them.
        public static NetworkClient InstantiateClient(MessageProcessor processor, string connectionName, string host, int port, bool flag, int options, Action<NetworkClient> handler)
        {
            NetworkClient client = new NetworkClient(processor, connectionName, host, port, handler);
            processor.AddConnection(client);
            new Thread(client.Run) { IsBackground = true, Name = connectionName }.Start();
            return client;
        }

        private void Run()
        {
            try
            {
                tcp.Connect(host, port);
                stream = tcp.GetStream();
                processor.Enqueue(this, ConnectionState.Connected, null);
                while (!closed && MessageFrame.TryRead(stream, out string route, out byte[] body))
                {
                    processor.Enqueue(this, ConnectionState.Connected, new NetworkMessage(route, body));
                }
            }
            catch (Exception e)
            {
                if (!closed)
                {
                    Console.WriteLine("[NetworkClient] " + ConnectionName + ": " + e.Message);
                }
            }
            processor.Enqueue(this, ConnectionState.Disconnected, null);
        }

        // Main thread: applies a state change the reader thread reported; true if the modules should hear of it.
        internal bool Apply(ConnectionState state)
        {
            if (closed || state == CurConnectionState)
            {
                return false;
            }
            bool wasConnected = CurConnectionState == ConnectionState.Connected;
            CurConnectionState = state;
            lock (live)
            {
                live.Remove(this);
                if (state == ConnectionState.Connected)
                {
                    live.Add(this);
                }
            }
            if (state == ConnectionState.Disconnected)
            {
                closed = true;
                tcp.Close();
            }
            handler?.Invoke(this);
            return state == ConnectionState.Connected || wasConnected;
        }

        internal bool IsClosed => closed;

        // Closes the connection without telling the modules.
        internal void Close()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            tcp.Close();
            lock (live)
            {
                live.Remove(this);
            }
            CurConnectionState = ConnectionState.Disconnected;
            handler?.Invoke(this);
        }

        // The connected client whose module the route's prefix names ("Login.X" goes to "login"), else the latest one.
        internal static NetworkClient ForRoute(string route)
        {
            int dot = route.IndexOf('.');
            string prefix = dot > 0 ? route.Substring(0, dot) : route;
            lock (live)
            {
                return live.FindLast(c => string.Equals(c.ModuleName, prefix, StringComparison.OrdinalIgnoreCase)) ?? (live.Count > 0 ? live[live.Count - 1] : null);
            }
        }

        internal void Send(string route, byte[] body)
        {
            try
            {
                lock (writeLock)
                {
                    MessageFrame.Write(stream, route, body);
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
            {
                Debug.LogWarning("[NetworkClient] " + ConnectionName + ": send of " + route + " failed: " + e.Message);
            }
        }
    }
}
