/*
 * Protobuf-net message carrying one entity id for a pick-up request.
 */
using UnityEngine;
using ProtoBuf;
using CoreUtil;
#pragma warning disable 1591
[ProtoContract]
class PickUpRequest
{
    [ProtoMember(1)]
    public ulong EntityId;

    public static string ActionPath
    {
        get
        {
            return "Gameplay.RequestPickUp";
        }
    }
}
