// Stand-in for the game maker's MessageCore wire format: one frame per message, its route name and its protobuf body.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace MessageCore
{
    // Frame: int32 big-endian N (bytes that follow), uint16 big-endian R, R bytes route (UTF-8), N - 2 - R bytes body.
    public static class MessageFrame
    {
        public const int MaxLength = 64 << 20;

        public static void Write(Stream stream, string route, byte[] body)
        {
            byte[] name = Encoding.UTF8.GetBytes(route);
            body = body ?? Array.Empty<byte>();
            if (name.Length > ushort.MaxValue || 2 + name.Length + body.Length > MaxLength)
            {
                throw new ArgumentException("Message too long: " + route);
            }
            byte[] frame = new byte[6 + name.Length + body.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, 2 + name.Length + body.Length);
            BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(4), (ushort)name.Length);
            name.CopyTo(frame, 6);
            body.CopyTo(frame, 6 + name.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        // Blocks until one whole frame is read; false when the stream ends between frames.
        public static bool TryRead(Stream stream, out string route, out byte[] body)
        {
            route = null;
            body = null;
            byte[] head = new byte[4];
            int got = stream.ReadAtLeast(head, 4, false);
            if (got == 0)
            {
                return false;
            }
            if (got < 4)
            {
                throw new EndOfStreamException();
            }
            int length = BinaryPrimitives.ReadInt32BigEndian(head);
            if (length < 2 || length > MaxLength)
            {
                throw new InvalidDataException("Bad frame length " + length);
            }
            byte[] rest = new byte[length];
            stream.ReadExactly(rest);
            int nameLength = BinaryPrimitives.ReadUInt16BigEndian(rest);
            if (2 + nameLength > length)
            {
                throw new InvalidDataException("Bad route length " + nameLength);
            }
            route = Encoding.UTF8.GetString(rest, 2, nameLength);
            body = rest.AsSpan(2 + nameLength).ToArray();
            return true;
        }
    }
}
