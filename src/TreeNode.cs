/*
 * Defines the protobuf-net payload that opens a window: an id, a title and one TreeNode whose
 * geometry, text and polymorphic RecordBase children are serialized together.
 */
using System.ComponentModel;
using ProtoBuf;

[ProtoContract]
class TreeNode
{
    [ProtoMember(1)]
    public string NodeId;
    [ProtoMember(2)]
    public string NodeName;
    [ProtoMember(3)]
    public double X;
    [ProtoMember(4)]
    public double Y;
    [ProtoMember(5)]
    public double Width;
    [ProtoMember(6)]
    public double Height;
    [ProtoMember(7)]
    public string Label;
    [ProtoMember(8)]
    public string Tooltip;
    [ProtoMember(9)]
    public RecordBase[] Children;
    /// <summary>
    /// DefaultValue(-1) matches the initializer, so -1 is left off the wire and an absent field
    /// reads back as -1, not 0.
    /// </summary>
    [ProtoMember(10)]
    [DefaultValue(-1)]
    public int ParentIndex = -1;
}
[ProtoContract]
class OpenWindowMessage
{
    public static string OpenDynamicWindowName { 
        get {
            return "Client.OpenDynamicWindow"; 
        } 
    }
    [ProtoMember(1)]
    public ulong WindowId;
    [ProtoMember(2)]
    public string Title;
    [ProtoMember(3)]
    public TreeNode Node;
}
