using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MobileInstance : DestructibleInstance {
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
