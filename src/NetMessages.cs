/*
 * Declares the protobuf-net wire contracts for network traffic: polymorphic message families
 * (NetMessage, ActorMessage, ScriptEvent, SettingEntry) and the ChangeBatch envelope. A
 * ChangeBatch holds ObjectChange records, and each record ties an object id and a ChangeKind to an
 * array of NetMessage subtypes, so one batch can carry spawns, moves, settings and script events
 * together. On the wire, subtypes are told apart by their ProtoInclude tags and fields by their
 * ProtoMember numbers. Those numbers, not the names, decide whether already encoded data still
 * reads back correctly.
 */
using System;
using ProtoBuf;

[ProtoContract]
internal class NamedFlag
{
    [ProtoMember(1)]
    public string Label;
    [ProtoMember(2)]
    public bool IsEnabled;
}

/// <summary>
/// Each ProtoInclude tag (2 to 5) marks which subtype follows and must not reuse the base's own
/// field number 1, which Name holds. Renumbering a tag makes previously encoded entries decode as a
/// different subtype or fail.
/// </summary>
[ProtoInclude(2, typeof(StringSettingEntry))]
[ProtoInclude(3, typeof(IntSettingEntry))]
[ProtoInclude(4, typeof(DoubleSettingEntry))]
[ProtoInclude(5, typeof(BoolSettingEntry))]
[ProtoContract]
internal class SettingEntry
{
    [ProtoMember(1)]
    public string Name;
}

[ProtoContract]
internal class StringSettingEntry : SettingEntry
{
    /// <summary>
    /// Subtype fields live in their own nested message, so numbering starts again at 1 without
    /// clashing with SettingEntry.Name.
    /// </summary>
    [ProtoMember(1)]
    public string TextValue;
}

[ProtoContract]
internal class BoolSettingEntry : SettingEntry
{
    [ProtoMember(1)]
    public bool BoolValue;
}

[ProtoContract]
internal class IntSettingEntry : SettingEntry
{
    [ProtoMember(1)]
    public int IntValue;
}

[ProtoContract]
internal class DoubleSettingEntry : SettingEntry
{
    [ProtoMember(1)]
    public double DoubleValue;
}

/// <summary>
/// NetMessage has no fields of its own, so tags 1 to 7 serve only to mark which subtype is encoded
/// in each message.
/// </summary>
[ProtoInclude(1,      typeof(SpawnObjectMessage))]
[ProtoInclude(2,      typeof(ViewportMessage))]
[ProtoInclude(3,      typeof(MoveObjectMessage))]
[ProtoInclude(4,      typeof(BoundsUpdateMessage))]
[ProtoInclude(5,      typeof(SettingsUpdateMessage))]
[ProtoInclude(6,      typeof(MobileStateMessage))]
[ProtoInclude(7,      typeof(ScriptEventsMessage))]
[ProtoContract]
internal class NetMessage { }

[ProtoContract]
internal class SpawnObjectMessage : NetMessage
{
    [ProtoMember(1)]
    public uint ObjectId;
    [ProtoMember(2)]
    public string ObjectName;
    [ProtoMember(3)]
    public uint TypeId;
    [ProtoMember(4)]
    public bool IsStatic;
    [ProtoMember(5)]
    public CoreUtil.ShardEngineMath.Vec3 Position;
    [ProtoMember(6)]
    public string Prefab;
    [ProtoMember(7)]
    public uint OwnerId;
}

[ProtoContract]
internal class MoveObjectMessage : NetMessage
{
    [ProtoMember(1)]
    public CoreUtil.ShardEngineMath.Vec3 FromPosition;
    [ProtoMember(2)]
    public CoreUtil.ShardEngineMath.Vec3 ToPosition;
    [ProtoMember(3)]
    public ulong Timestamp;
    [ProtoMember(4)]
    public bool IsInstant;
}

[ProtoContract]
internal class BoundsUpdateMessage : NetMessage
{
    [ProtoMember(1)]
    public CoreUtil.ShardEngineMath.Rect3[] Bounds;
}

[ProtoContract]
internal class SettingsUpdateMessage : NetMessage
{
    [ProtoMember(1)]
    public SettingEntry[] Settings;
}

[ProtoContract]
internal class MobileStateMessage : NetMessage
{
    [ProtoMember(1)]
    public CoreUtil.ShardEngineMath.Vec3 Position;
    [ProtoMember(2)]
    public CoreUtil.ShardEngineMath.Vec3[] Waypoints;
    [ProtoMember(3)]
    public float Speed;
    [ProtoMember(4)]
    public bool IsMoving;
    [ProtoMember(5)]
    public bool IsGrounded;
    [ProtoMember(6)]
    public float TurnRate;
    [ProtoMember(7)]
    public CoreUtil.ShardShared.MobileMovementType MovementType;
    [ProtoMember(8)]
    public CoreUtil.ShardShared.MobileFrozenState FrozenState;
    [ProtoMember(9)]
    public ulong Timestamp;
}

[ProtoContract]
internal class ViewportMessage : NetMessage
{
    [ProtoMember(1)]
    public float Width;
    [ProtoMember(2)]
    public float Height;
    [ProtoMember(3)]
    public string Title;
}

/// <summary>
/// Tag 1 belongs to the RangedScriptEvent include, so the base fields use 2 and 3 to avoid a clash.
/// </summary>
[ProtoInclude(1, typeof(RangedScriptEvent))]
[ProtoContract]
internal class ScriptEvent
{
    [ProtoMember(2)]
    public string EventName;
    [ProtoMember(3)]
    public float Time;
}

[ProtoContract]
internal class RangedScriptEvent : ScriptEvent
{
    /// <summary>
    /// These numbers sit in the subtype's own nested message and do not share space with EventName
    /// and Time.
    /// </summary>
    [ProtoMember(4)]
    public float MinRange;
    [ProtoMember(5)]
    public float MaxRange;
}

[ProtoContract]
internal class ScriptEventsMessage : NetMessage
{
    [ProtoMember(1)]
    public ScriptEvent[] Events;
}

/// <summary>
/// Tag pairs a label with an enabled flag. Messages can mix any NetMessage subtypes, and each
/// element decodes back to its concrete type through the NetMessage includes.
/// </summary>
[ProtoContract]
internal class ObjectChange
{
    [ProtoMember(1)]
    public NamedFlag Tag;
    [ProtoMember(2)]
    public ulong ObjectId;
    [ProtoMember(3)]
    public ChangeKind Kind;
    [ProtoMember(4)]
    public NetMessage[] Messages;

    /// <summary>
    /// Values are implicit: Created is 0, Destroyed is 1 and Updated is 2. They travel as those
    /// integers, so inserting or reordering members changes what existing data means.
    /// </summary>
    public enum ChangeKind : int
    {
        Created,
        Destroyed,
        Updated
    }
}

/// <summary>
/// Top-level envelope of object changes. The static property carries no ProtoMember attribute, so
/// it is not serialized.
/// </summary>
[ProtoContract]
internal class ChangeBatch
{
    [ProtoMember(1)]
    public ObjectChange[] Changes;

    // Constant string
    public static string ObjectUpdateEventName { get { return "Client.ObjectUpdate"; } }
}

/// <summary>
/// Like NetMessage, this base carries no data, and its tags 1 to 6 only select the subtype.
/// </summary>
[ProtoInclude(1, typeof(ActorRemovedMessage))]
[ProtoInclude(2, typeof(ActorSpawnedMessage))]
[ProtoInclude(3, typeof(ActorMovedMessage))]
[ProtoInclude(4, typeof(ActorEquipmentMessage))]
[ProtoInclude(5, typeof(PositionRecord))]
[ProtoInclude(6, typeof(ActorStatusMessage))]
[ProtoContract]
internal class ActorMessage { }

[ProtoContract]
internal class ActorRemovedMessage : ActorMessage
{
    [ProtoMember(1)]
    public ulong ActorId;
    [ProtoMember(2)]
    public string Reason;
}

[ProtoContract]
internal class ActorSpawnedMessage : ActorMessage
{
    [ProtoMember(1)]
    public string ActorName;
    [ProtoMember(2)]
    public ulong ActorId;
    [ProtoMember(3)]
    public CoreUtil.ShardEngineMath.Vec3 Position;
    [ProtoMember(4)]
    public string Model;
    [ProtoMember(5)]
    public ulong OwnerId;
    [ProtoMember(6)]
    public float Scale;
    [ProtoMember(7)]
    public float Health;
    [ProtoMember(8)]
    public float MaxHealth;
    [ProtoMember(9)]
    public string Faction;
}

[ProtoContract]
internal class ActorMovedMessage : ActorMessage
{
    [ProtoMember(1)]
    public string ActorName;
    [ProtoMember(2)]
    public ulong ActorId;
    [ProtoMember(3)]
    public CoreUtil.ShardEngineMath.Vec3 Position;
    [ProtoMember(4)]
    public float Speed;
}

[ProtoContract]
internal class ActorEquipmentMessage : ActorMessage
{
    [ProtoMember(1)]
    public ulong ActorId;
    [ProtoMember(2)]
    public string ActorName;
    [ProtoMember(3)]
    public EquipmentSlot2[] Equipment;
    [ProtoMember(4)]
    public bool IsVisible;
    [ProtoMember(5)]
    public float Durability;
    [ProtoMember(6)]
    public bool IsLocked;
}

[ProtoContract]
internal class EquipmentSlot2
{
    [ProtoMember(1)]
    public string ItemName;
    [ProtoMember(2)]
    public float Quality;
}

[ProtoContract]
internal class ActorStatusMessage : ActorMessage
{
    [ProtoMember(1)]
    public ulong ActorId;
    [ProtoMember(2)]
    public string ActorName;
    [ProtoMember(3)]
    public bool IsAlive;
    /// <summary>
    /// The blank line does not detach this attribute: it still applies to Progress as field 4.
    /// </summary>
    [ProtoMember(4)]

    public float Progress;
}
