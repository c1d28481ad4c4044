/*
 * Protobuf-net message asking to drop an entity at a position, with a target id and two flags.
 */
using UnityEngine;
using ProtoBuf;
using CoreUtil;
#pragma warning disable 1591
[ProtoContract]
class DropRequest
{
    [ProtoMember(1)]
    public ulong EntityId;
    [ProtoMember(2)]
    public ShardEngineMath.Vec3 Position;
    [ProtoMember(3)]
    public ulong TargetId;
    [ProtoMember(4)]
    public bool IsHeld;
    [ProtoMember(5)]
    public bool IsForced;

    /// <summary>
    /// Static and untagged, so it is never serialized.
    /// </summary>
    public static string ActionPath
    {
        get
        {
            return "Gameplay.RequestDrop";
        }
    }
}
