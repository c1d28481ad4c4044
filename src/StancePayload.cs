/*
 * Protobuf message pairing a Vec3 offset (tag 1) with a float scale (tag 2), plus its type name.
 */
using CoreUtil.ShardEngineMath;
using ProtoBuf;
[ProtoContract]
internal class StancePayload
{
    [ProtoMember(1)]
    public Vec3 Offset;

    [ProtoMember(2)]
    public float Scale;

    public static string PlayerSetFacingMessageType => "Gameplay.PlayerSetFacing";
}
