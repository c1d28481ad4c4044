// Stand-in for the EasyAntiCheat client runtime: initialises at once, reports no violation and relays the messages pushed to it back out through PopNetworkMessage.
using System;
using System.Collections.Generic;

namespace EasyAntiCheat.Client
{
    public enum StateChangeType
    {
        ForcedClientShutdown
    }

    public enum LoadResult
    {
        Success
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangeType Type;
        public string Message;
    }

    public class LoadCompletedEventArgs : EventArgs
    {
        public LoadResult Status;
        public string Message;
    }

    public class LoadProgressEventArgs : EventArgs
    {
        public int Progress;
    }
}

namespace EasyAntiCheat.Client.Hydra
{
    public static class Runtime
    {
        private static readonly Queue<byte[]> outbound = new Queue<byte[]>();

        public static bool Initialized { get; private set; }

        public static void Initialize(EventHandler<StateChangedEventArgs> stateChanged, EventHandler<LoadCompletedEventArgs> loadCompleted, EventHandler<LoadProgressEventArgs> loadProgress)
        {
            Initialized = true;
            loadProgress?.Invoke(null, new LoadProgressEventArgs { Progress = 100 });
            loadCompleted?.Invoke(null, new LoadCompletedEventArgs { Status = LoadResult.Success, Message = "stand-in runtime loaded" });
        }

        public static bool IsActive()
        {
            return Initialized;
        }

        public static void PollStatus()
        {
        }

        public static void ConnectionReset()
        {
            lock (outbound)
            {
                outbound.Clear();
            }
        }

        public static void PushNetworkMessage(byte[] data, int length)
        {
            if (data == null)
            {
                return;
            }
            byte[] copy = new byte[Math.Max(0, Math.Min(length, data.Length))];
            Array.Copy(data, copy, copy.Length);
            lock (outbound)
            {
                outbound.Enqueue(copy);
            }
        }

        public static bool PopNetworkMessage(out byte[] data, out int length)
        {
            lock (outbound)
            {
                data = outbound.Count > 0 ? outbound.Dequeue() : null;
            }
            length = data == null ? 0 : data.Length;
            return data != null;
        }
    }
}
