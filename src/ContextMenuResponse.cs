/*
 * Protobuf-net message holding a request id, display name and description.
 */
using UnityEngine;
using ProtoBuf;
using CoreUtil;
#pragma warning disable 1591
[ProtoContract]
class ContextMenuResponse
{
    /// <summary>
    /// Tags 1-3 identify these fields in encoded data, so renumbering them breaks compatibility
    /// with data already encoded.
    /// </summary>
    [ProtoMember(1)]
    public ulong RequestId;
    [ProtoMember(2)]
    public string DisplayName;
    [ProtoMember(3)]
    public string Description;

    public static string ActionPath
    {
        get
        {
            return "Gameplay.CustomContextMenuResponse";
        }
    }
}
