/*
 * Lets the nested filter check whether an equipment object's Id equals TargetId.
 */
using CoreUtil;
using Shards;
using UnityEngine;

public partial class MobileInstance : DestructibleInstance
{
    private sealed partial class IdFilter
    {
        internal bool MatchesTargetId(EquipmentObject equipment)
        {
            return equipment.Id == TargetId;
        }
    }
}
