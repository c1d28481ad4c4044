/*
 * Provides two helpers over skill entries: one reads the owner's strength for an entry's key, and
 * one tests whether an entry's icon equals this context's SkillName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MobileInstance : DestructibleInstance {
    private sealed partial class SkillFilterContext {
        internal double SkillValueOrZero(KeyValuePair<string, DestructibleInstance.SkillInfo> entry) {
            DestructibleInstance.StatBlock a = this.Owner.GetSkillValue(entry.Key);
            if (a != null) {
                return a.Strength;
            }
            // When the owner has no stat block for the key, the strength counts as 0.0.
            return 0.0;
        }

        internal bool MatchesTag10(KeyValuePair<string, DestructibleInstance.SkillInfo> entry) {
            // Compares the entry's SkillIcon, not its key, with SkillName.
            return entry.Value.SkillIcon == this.SkillName;
        }
    }

}
