/*
 * Protobuf message carrying a position, an array of 2D points and a radius under tags 1–3, with
 * PlayerMoveMessageType as its type name.
 */
using CoreUtil.ShardEngineMath;
using ProtoBuf;
[ProtoContract]
internal class EffectPayload
{
    [ProtoMember(1)]
    public Vec3 Position;

    [ProtoMember(2)]
    public Vec2[] Points;

    [ProtoMember(3)]
    public float Radius;

    public static string PlayerMoveMessageType => "Gameplay.PlayerMove";
}
