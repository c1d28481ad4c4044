/*
 * Holds small predicate objects and a polling enumerator nested in MobileInstance. Each filter
 * stores one target value, which must be set before its method runs, and compares an
 * EquipmentObject against it. BowLayerWeightIterator checks its Owner every 0.1 seconds while
 * BowLayerActive stays true. Once none of draw_bow, aim_bow or attack is playing, it gives
 * animator layer 1 full weight, sets layer 2 to zero, and ends. Owner must be assigned before the
 * first MoveNext.
 */
using easyInventory;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class MobileInstance : DestructibleInstance
{
    private sealed class EquipmentRefreshFilter
    {
        public ulong TargetId;

        internal bool MatchesIdOnField(EquipmentObject FLNPGDJBOBI)
        {
            return FLNPGDJBOBI.DMCIODGEHCN == this.TargetId;
        }
    }

    private sealed class EquipmentSlotFilter
    {
        public string SlotName;

        internal bool MatchesSlotL(EquipmentObject FLNPGDJBOBI)
        {
            return FLNPGDJBOBI.EquipmentSlot == this.SlotName;
        }
    }

    private sealed class BowLayerWeightIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        private int stepIndex;
        private object current;

        public MobileInstance Owner;

        [DebuggerHidden]
        public BowLayerWeightIterator(int stepIndex)
        {
            this.stepIndex = stepIndex;
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            // Restarting is unsupported, so a fresh instance built with step 0 is needed to run
            // again.
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// State 0 yields the first wait without checking anything, and state 1 runs after each
        /// wait. For example, if aim_bow stops playing, the next check about 0.1 seconds later sets
        /// the layer weights and returns false. Any other state, such as -1 after finishing,
        /// returns false at once.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            int step = this.stepIndex;
            MobileInstance mobileInstance = this.Owner;
            if (step == 0)
            {
                this.stepIndex = -1;
            }
            else if (step == 1)
            {
                this.stepIndex = -1;
                // If the bow layer was turned off during the wait, the loop ends without changing
                // any layer weights.
                if (!mobileInstance.BowLayerActive)
                {
                    return false;
                }
                if (!(mobileInstance.IsPlayingAnimation(Animator.StringToHash("draw_bow")) || mobileInstance.IsPlayingAnimation(Animator.StringToHash("aim_bow")) || mobileInstance.IsPlayingAnimation(Animator.StringToHash("attack"))))
                {
                    mobileInstance.bodyAnimator.SetLayerWeight(1, 1f);
                    mobileInstance.bodyAnimator.SetLayerWeight(2, 0f);
                    return false;
                }
            }
            else
            {
                return false;
            }
            this.current = new WaitForSeconds(0.1f);
            this.stepIndex = 1;
            return true;
        }

        [DebuggerHidden]
        object IEnumerator<object>.Current
        {
            get
            {
                return this.current;
            }
        }

        [DebuggerHidden]
        object IEnumerator.Current
        {
            get
            {
                return this.current;
            }
        }
    }

    private sealed class EquipmentEffectFilter
    {
        public ulong TargetId;

        internal bool MatchesFilterOnField(EquipmentObject FLNPGDJBOBI)
        {
            return FLNPGDJBOBI.DMCIODGEHCN == this.TargetId;
        }
    }

    private sealed partial class IdFilter
    {
        public ulong TargetId;
    }
}
