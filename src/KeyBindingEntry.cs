/*
 * Protobuf-net message pairing an entity id with an enabled flag.
 */
using UnityEngine;
using ProtoBuf;
using CoreUtil;
#pragma warning disable 1591

[ProtoContract]
class KeyBindingEntry
{
    [ProtoMember(1)]
    public ulong EntityId;
    [ProtoMember(2)]
    public bool IsEnabled;

    /// <summary>
    /// Static, so it is never encoded in the message.
    /// </summary>
    public static string ActionPath
    {
        get
        {
            return "Gameplay.RequestContextMenu";
        }
    }
}
