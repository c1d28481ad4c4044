using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MobileInstance : DestructibleInstance {
    private sealed partial class SkillFilterContext {
        /// <summary>
        /// Maps a skill entry to its strength, treating a skill the owner has no stat block for as
        /// zero so sums and comparisons over all entries never see null.
        /// </summary>
        internal double SkillValueOrZero(KeyValuePair<string, DestructibleInstance.SkillInfo> entry) {
            DestructibleInstance.StatBlock a = this.Owner.GetSkillValue(entry.Key);
            if (a != null) {
                return a.Strength;
            }
            return 0.0;
        }

        /// <summary>
        /// Compares the entry's SkillIcon, not its key, against SkillName, so entries are matched
        /// by icon value.
        /// </summary>
        internal bool MatchesTag10(KeyValuePair<string, DestructibleInstance.SkillInfo> entry) {
            return entry.Value.SkillIcon == this.SkillName;
        }
    }

    [Serializable]
    private sealed class ObjectFilters {
        public static readonly MobileInstance.ObjectFilters Default = new MobileInstance.ObjectFilters();
        /// <summary>
        /// These delegates start null and are shared by every instance; callers must assign them
        /// before use.
        /// </summary>
        public static System.Func<CoreUtil.ShardEngineMath.Vec3, UnityEngine.Vector3> ToClientPosition;
        public static System.Func<UnityEngine.GameObject, bool> HasObject;
        public static System.Func<EquipmentObject, bool> IsEquipmentSlotMatch;
        public static System.Func<UnityEngine.GameObject, bool> IsObjectActive;

        public ObjectFilters() {
        }
    }

    private sealed partial class EquipContext {
        public EquipmentObject Equipment;
    }
}
