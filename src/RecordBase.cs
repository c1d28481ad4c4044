/*
 * Defines protobuf-net contracts for a family of records that inherit four double fields (offsets
 * and scales) from RecordBase and are serialized polymorphically through it. A RecordBase value on
 * the wire carries fields 1 to 4, and a subclass adds a nested submessage under the ProtoInclude
 * number that names it, so a reader can rebuild the right subclass. RecordContainer holds a flat
 * list of records, and RowCollection holds rows that each hold their own list. NamedValue2 and
 * MapMarker sit outside the hierarchy and are used only as members.
 */
using System;
using ProtoBuf;
using CoreUtil;

/// <summary>
/// Each ProtoInclude number is the field that carries a subclass inside the RecordBase message. It
/// must differ from the base members 1 to 4 and from every other include. Renumbering one makes
/// data already serialized decode as another type or lose its subclass fields.
/// </summary>
[ProtoContract]
[ProtoInclude(6, typeof(ItemRecord))]
[ProtoInclude(7, typeof(MessageRecord))]
[ProtoInclude(8, typeof(SkillRecord))]
[ProtoInclude(9, typeof(ServerInfo))]
[ProtoInclude(10, typeof(TextPair))]
[ProtoInclude(11, typeof(ObjectReference))]
[ProtoInclude(12, typeof(RowCollection))]
[ProtoInclude(13, typeof(AssetLink))]
[ProtoInclude(14, typeof(ChannelGroup))]
[ProtoInclude(15, typeof(FloatParameter))]
[ProtoInclude(16, typeof(ScheduledEvent))]
[ProtoInclude(17, typeof(DoubleRange))]
[ProtoInclude(18, typeof(ObjectId2))]
[ProtoInclude(19, typeof(CooldownRecord))]
[ProtoInclude(20, typeof(RecordContainer))]
class RecordBase
{
    /// <summary>
    /// These fields are written for every subclass as well, because each subclass message is nested
    /// inside the base message that carries them.
    /// </summary>
    [ProtoMember(1)]
    public double OffsetX;
    [ProtoMember(2)]
    public double OffsetY;
    [ProtoMember(3)]
    public double ScaleX;
    [ProtoMember(4)]
    public double ScaleY;
}
[ProtoContract]
class ItemRecord : RecordBase
{
	[ProtoMember(100)]
    public string Name;
	[ProtoMember(101)]
    public double Weight;
	[ProtoMember(102)]
    public string Category;
	[ProtoMember(103)]
    public bool IsStackable;
	[ProtoMember(104)]
    public bool IsEquipped;
	[ProtoMember(105)]
    public string Description;
	[ProtoMember(106)]
    public string IconName;
}
[ProtoContract]
class MessageRecord : RecordBase
{
    [ProtoMember(200)]
    public string Sender;
    /// <summary>
    /// Title, Channel, Prefix, Suffix and Footer start as empty strings on a new object, while
    /// Sender and Recipients start as null.
    /// </summary>
    [ProtoMember(201)]
    public string Title = "";
    [ProtoMember(202)]
    public string Channel = "";
    [ProtoMember(203)]
    public string Prefix = "";
    [ProtoMember(204)]
    public bool IsPrivate;
    [ProtoMember(205)]
    public string Suffix = "";
    [ProtoMember(206)]
    public string Footer = "";
    [ProtoMember(207)]
    public string[] Recipients;
}
[ProtoContract]
class SkillRecord : RecordBase
{
    [ProtoMember(300)]
    public string SkillId;
    [ProtoMember(301)]
    public string SkillName;
    [ProtoMember(302)]
    public string Icon;
    [ProtoMember(303)]
    public int Level;
    /// <summary>
    /// DefaultValue has to match the initializer. protobuf-net omits a value equal to the declared
    /// default, and an absent field leaves the initializer in place. With the attribute, a
    /// Multiplier of 1 is skipped and 0 is written. Without it, 0 would be skipped and read back as
    /// 1.
    /// </summary>
    [ProtoMember(304)]
    [System.ComponentModel.DefaultValue(1d)]
    public double Multiplier = 1;
}
[ProtoContract]
class NamedValue2
{
    [ProtoMember(1)]
    public string Key;
    [ProtoMember(2)]
    public string Value;
}
[ProtoContract]
class ServerInfo : RecordBase
{
    [ProtoMember(400)]
    public string ServerId;
    [ProtoMember(401)]
    public string ServerName;
    [ProtoMember(402)]
    public string Host;
    [ProtoMember(403)]
    public string Region;
    [ProtoMember(404)]
    public string Version;
    [ProtoMember(405)]
    public uint Port;
    [ProtoMember(406)]
    public int Capacity;
    [ProtoMember(407)]
    public string Status;
    [ProtoMember(408)]
    public int Population;
    [ProtoMember(409)]
    public string Description;
    [ProtoMember(410)]
    public ulong Timestamp;
    [ProtoMember(411)]
    public bool IsOnline;
    [ProtoMember(412)]
    public bool IsFull;
    [ProtoMember(413)]
    public string Owner;
    [ProtoMember(414)]
    public NamedValue2[] Players;
    [ProtoMember(415)]
    public string Token;
}
[ProtoContract]
class CooldownRecord : RecordBase
{
    [ProtoMember(450)]
    public uint Duration;
    [ProtoMember(451)]
    public string Token;
    [ProtoMember(452)]
    public bool IsReady;
}
[ProtoContract]
class TextPair : RecordBase
{
    [ProtoMember(500)]
    public string First;
    [ProtoMember(501)]
    public string Second;
}
[ProtoContract]
class ObjectReference : RecordBase
{
    [ProtoMember(600)]
    public ulong TargetId;
    [ProtoMember(601)]
    public string TargetName;
    [ProtoMember(602)]
    public bool IsActive;
}
[ProtoContract]
class RowCollection : RecordBase
{
    [ProtoMember(700)]
    public double Height;
    /// <summary>
    /// Each RecordRow holds its own RecordBase array, so Cells[r].Cells[c] reaches a single record
    /// two levels down.
    /// </summary>
    [ProtoMember(701)]
    public RecordRow[] Cells;
}
[ProtoContract]
class AssetLink : RecordBase
{
    [ProtoMember(800)]
    public ulong AssetId;
    [ProtoMember(801)]
    public string AssetPath;
}
[ProtoContract]
class MapMarker
{
    [ProtoMember(1)]
    public string Id;
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public ShardEngineMath.Vec2 Position;
    [ProtoMember(4)]
    public string Icon;
    [ProtoMember(5)]
    public double X;
    [ProtoMember(6)]
    public double Y;
}
[ProtoContract]
class ChannelGroup : RecordBase
{
    [ProtoMember(900)]
    public string GroupName;
    [ProtoMember(901)]
    public bool IsVisible;
    [ProtoMember(902)]
    public bool IsLocked;
    [ProtoMember(903)]
    public MapMarker[] Markers;
    [ProtoMember(904)]
    public string[] Tags;
}
[ProtoContract]
class FloatParameter : RecordBase
{
    [ProtoMember(1000)]
    public string ParameterName;
    [ProtoMember(1001)]
    public float Value;
    [ProtoMember(1002)]
    public bool IsEnabled;
    [ProtoMember(1003)]
    public string Unit;
}
[ProtoContract]
class ScheduledEvent : RecordBase
{
	[ProtoMember(1200)]
	public string Key;
	[ProtoMember(1201)]
	public string Unit;
	[ProtoMember(1202)]
	public ulong Expiry;
	[ProtoMember(1203)]
	public bool IsRecurring;
}
[ProtoContract]
class DoubleRange : RecordBase
{
    [ProtoMember(1300)]
    public string RangeName;
    [ProtoMember(1301)]
    public double Minimum;
    [ProtoMember(1302)]
    public double Maximum;
}
[ProtoContract]
class ObjectId2 : RecordBase
{
    [ProtoMember(1400)]
    public ulong ObjectId;
}
[ProtoContract]
class RecordContainer : RecordBase
{
    /// <summary>
    /// The elements are typed as RecordBase, so each one is written with its subclass tag and can
    /// itself be a RecordContainer, which allows nesting to any depth.
    /// </summary>
    [ProtoMember(1500)]
    public RecordBase[] Items;
}
[ProtoContract]
class RecordRow
{
    [ProtoMember(1)]
    public RecordBase[] Cells;
}
