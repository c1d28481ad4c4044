// Stand-in for the game maker's MessageCore processor: queues what the connections receive and hands it to the modules on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MessageCore
{
    public class MessageProcessor
    {
        private readonly List<ModuleBase> modules = new List<ModuleBase>();
        private readonly Dictionary<string, NetworkClient> connections = new Dictionary<string, NetworkClient>();
        private readonly Queue<(NetworkClient Client, NetworkClient.ConnectionState State, NetworkMessage Message)> inbox = new Queue<(NetworkClient, NetworkClient.ConnectionState, NetworkMessage)>();

        public void RegisterModule(ModuleBase module)
        {
            if (!modules.Contains(module))
            {
                modules.Add(module);
            }
        }

        // Closes the named connection; what it still had queued is dropped and no module hears of it.
        public void ShutdownMessageProcessor(string connectionName)
        {
            if (connections.Remove(connectionName, out NetworkClient client))
            {
                client.Close();
            }
        }

        // Closes every connection and forgets the modules; the processor can be used again.
        public void Shutdown()
        {
            foreach (NetworkClient client in new List<NetworkClient>(connections.Values))
            {
                client.Close();
            }
            connections.Clear();
            modules.Clear();
            lock (inbox)
            {
                inbox.Clear();
            }
        }

        internal void AddConnection(NetworkClient client)
        {
            ShutdownMessageProcessor(client.ConnectionName);
            connections[client.ConnectionName] = client;
        }

        internal void Enqueue(NetworkClient client, NetworkClient.ConnectionState state, NetworkMessage message)
        {
            lock (inbox)
            {
                inbox.Enqueue((client, state, message));
            }
        }

        // Main thread: hands on what had arrived when called.
        internal void ProcessMessages()
        {
            int count;
            lock (inbox)
            {
                count = inbox.Count;
            }
            for (; count > 0; count--)
            {
                (NetworkClient Client, NetworkClient.ConnectionState State, NetworkMessage Message) item;
                lock (inbox)
                {
                    if (inbox.Count == 0)
                    {
                        return;
                    }
                    item = inbox.Dequeue();
                }
                if (item.Message != null)
                {
                    if (!item.Client.IsClosed && !modules.ToArray().Any(m => m.Dispatch(item.Message)))
                    {
                        Debug.LogWarning("[MessageProcessor] No handler for " + item.Message.Route);
                    }
                }
                else
                {
                    bool tell = item.Client.Apply(item.State);
                    if (item.Client.IsClosed && connections.TryGetValue(item.Client.ConnectionName, out NetworkClient current) && current == item.Client)
                    {
                        connections.Remove(item.Client.ConnectionName);
                    }
                    foreach (ModuleBase module in tell ? modules.ToArray() : Array.Empty<ModuleBase>())
                    {
                        module.ConnectionChanged(item.Client);
                    }
                }
            }
        }
    }

    public abstract class ModuleBase
    {
        private readonly MessageProcessor processor;
        private readonly Dictionary<string, Action<NetworkMessage>> handlers = new Dictionary<string, Action<NetworkMessage>>();
        protected readonly List<string> History;

        public string ModuleName { get; }

        protected ModuleBase(MessageProcessor processor, string moduleName, List<string> history)
        {
            this.processor = processor;
            ModuleName = moduleName;
            History = history;
        }

        protected void RegisterHandler(string route, Action<NetworkMessage> handler)
        {
            handlers[route] = handler;
        }

        // sourceId is the connection's name ("ClientToLogin"), moduleName the remote module ("login").
        protected virtual void OnModuleConnect(string sourceId, string moduleName)
        {
        }

        protected virtual void OnModuleDisconnect(string connectionId, string moduleName)
        {
        }

        // Called each frame on the main thread: runs the handlers for everything queued since.
        public void ProcessMessages()
        {
            processor.ProcessMessages();
        }

        internal bool Dispatch(NetworkMessage message)
        {
            if (!handlers.TryGetValue(message.Route, out Action<NetworkMessage> handler))
            {
                return false;
            }
            handler(message);
            return true;
        }

        internal void ConnectionChanged(NetworkClient client)
        {
            if (client.CurConnectionState == NetworkClient.ConnectionState.Connected)
            {
                OnModuleConnect(client.ConnectionName, client.ModuleName);
            }
            else
            {
                OnModuleDisconnect(client.ConnectionName, client.ModuleName);
            }
        }
    }

    // One received message; its body is reachable as Payload.Data, Body.Data and MAGBMNLCJDC.FHOHBIPHELL.
    public class NetworkMessage
    {
        public NetworkMessage(string route, byte[] data)
        {
            Route = route;
            Payload = new MessagePayload { Data = data };
        }

        public string Route { get; }
        public MessagePayload Payload { get; }
        public MessagePayload Body => Payload;
        public MessagePayload MAGBMNLCJDC => Payload;
    }

    public class MessagePayload
    {
        public byte[] Data;
        public byte[] FHOHBIPHELL => Data;
    }
}
