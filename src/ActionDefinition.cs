/*
 * Protobuf contract for a named action, holding its target references, category, description, icon
 * path, tooltip and enabled flag in fields 1 to 7.
 */
using ProtoBuf;
[ProtoContract()]

class ActionDefinition
{
	public static string WorldStateName
	{
		get
		{
			return "Client.WorldState";
		}
	}
    [ProtoMember(1)]
    public string Name;
    /// <summary>
    /// Each element is a nested TargetReference contract, serialized as repeated field 2.
    /// </summary>
    [ProtoMember(2)]
    public TargetReference[] Targets;
    [ProtoMember(3)]
    public string Category;
    [ProtoMember(4)]
    public string Description;
    [ProtoMember(5)]
    public string IconPath;
    [ProtoMember(6)]
    public string Tooltip;
    [ProtoMember(7)]
    public bool IsEnabled;
}
