/*
 * Protobuf reference to a target by name and path, with a scope that selects either the scene or
 * the client objects.
 */
using ProtoBuf;
[ProtoContract()]
class TargetReference
{
    [ProtoMember(1)]
    public string Name;
    [ProtoMember(2)]
    public TargetScope Scope;
    [ProtoMember(3)]
    public string Path;
    /// <summary>
    /// Scene has the value 0 and ClientObjects the value 1.
    /// </summary>
    public enum TargetScope
    {
        Scene,
        ClientObjects,
    }
}
