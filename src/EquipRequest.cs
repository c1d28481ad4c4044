/*
 * Protobuf-net message naming an entity to equip and a source id.
 */
using UnityEngine;
using ProtoBuf;
using CoreUtil;
#pragma warning disable 1591
[ProtoContract]
class EquipRequest
{
    [ProtoMember(1)]
    public ulong EntityId;
    [ProtoMember(2)]
    public ulong SourceId;

    /// <summary>
    /// Fixed route string that is not serialized.
    /// </summary>
    public static string ActionPath
    {
        get
        {
            return "Gameplay.RequestEquip";
        }
    }
}
