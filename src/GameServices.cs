/*
 * Defines protobuf-net contracts for messages whose MessageType names all start with "Client.",
 * covering containers, target requests, context menus and closing a dynamic window. Fields
 * serialize by their ProtoMember tag number rather than their name. The static MessageType
 * property carries no ProtoMember, so it is never written to the wire.
 */
using System;
using ProtoBuf;

//Internal imports
using CoreUtil;
using MessageCore;

[ProtoContract]
class OpenContainerMessage
{
	[ProtoMember(1)]
	public ulong Id;
	public static string MessageType { get {return "Client.OpenContainer";} }
}
[ProtoContract]
class CloseContainerMessage
{
	[ProtoMember(1)]
	public ulong Id;
	public static string MessageType { get {return "Client.CloseContainer";} }
}
[ProtoContract]
class ObjectPair
{
	[ProtoMember(1)]
	public object Key;
	[ProtoMember(2)]
	public object Value;
}
[ProtoContract]
class RequestClientTargetMessage
{
	/// <summary>
	/// Kind is written as its numeric enum value, so AnyObject=0, DynObject=1 and Loc=2 form part
	/// of the wire format. Reordering these members or inserting one before Loc changes what
	/// existing messages mean.
	/// </summary>
	public enum TargetKind
	{
		AnyObject,
		DynObject,
		Loc
	}
	[ProtoMember(1)]
	public TargetKind Kind;
	[ProtoMember(2)]
	public uint Flags;
	[ProtoMember(3)]
	public string Name;
	[ProtoMember(4)]
	public CoreUtil.ShardEngineMath.Vec3 Origin;
	[ProtoMember(5)]
	public CoreUtil.ShardEngineMath.Vec3 Direction;
	public static string MessageType { get {return "Client.RequestClientTarget";} }
}
[ProtoContract]
class ContextMenuItemsMessage
{
	[ProtoMember(1)]
	public ulong Id;
	[ProtoMember(2)]
	public string[] Items;
	public static string MessageType { get {return "Client.ContextMenuItems";} }
}
[ProtoContract]
class OpenCustomContextMenuMessage
{
	[ProtoMember(1)]
	public ulong Id;
	[ProtoMember(2)]
	public string Title;
	[ProtoMember(3)]
	public string Subtitle;
	[ProtoMember(4)]
	public string[] Items;
	public static string MessageType { get {return "Client.OpenCustomContextMenu";} }
}
[ProtoContract]
class CloseDynamicWindowMessage
{
	[ProtoMember(1)]
	public string Url;
	public static string MessageType { get {return "Client.CloseDynamicWindow";} }
}
