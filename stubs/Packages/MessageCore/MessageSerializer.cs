// Stand-in for the game maker's MessageCore serializer: protobuf-net bodies, sent framed on the connection the route names.
using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

namespace MessageCore
{
    // TCP delivers every mode reliably and in order.
    public enum DeliveryMode
    {
        DEFAULT,
        Reliable,
        None,
        Unreliable
    }

    public static class MessageSerializer
    {
        public static T DeserializeData<T>(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data ?? Array.Empty<byte>()))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }

        public static void SerializeAndSendMessage(string route, object message)
        {
            SerializeAndSendMessage(route, message, 0, DeliveryMode.DEFAULT);
        }

        // Goes to the connected module the route's prefix names ("Login.X" to "login"), else to the latest connection.
        public static void SerializeAndSendMessage(string route, object message, int channel, DeliveryMode mode)
        {
            NetworkClient client = NetworkClient.ForRoute(route);
            if (client == null)
            {
                Debug.LogWarning("[MessageSerializer] Not connected, dropped " + route);
                return;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                RuntimeTypeModel.Default.Serialize(stream, message);
                client.Send(route, stream.ToArray());
            }
        }
    }
}

// Sub-namespaces that client pieces import without using anything from them.
namespace MessageCore.Message
{
}

namespace MessageCore.RefpackCompression
{
}
