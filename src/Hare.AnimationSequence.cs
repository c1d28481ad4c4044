/*
 * Waits 0.7 seconds and then switches the hare's animator from jumping to running. run() returns a
 * small hand-built enumerator: its first MoveNext yields a WaitForSeconds, which a Unity coroutine
 * waits out, and its second sets both animator flags and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class Hare : MonoBehaviour
{
    private IEnumerator run()
    {
        return new AnimationSequence(0) { Owner = this };
    }

    private sealed class AnimationSequence : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// 0 means not started, 1 means the wait has been yielded, and -1 means finished, so later
        /// MoveNext calls return false.
        /// </summary>
        private int state;
        private object current;

        public Hare Owner;

        bool IEnumerator.MoveNext()
        {
            var currentState = state;
            var hare = Owner;
            switch (currentState)
            {
                case 0:
                    state = -1;
                    current = new WaitForSeconds(0.7f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    // Both flags change in the same step, so the jump and run states are never on
                    // together.
                    hare.animator.SetBool("jump", false);
                    hare.animator.SetBool("run", true);
                    return false;
            }
            return false;
        }

        object IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return current;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        void IDisposable.Dispose()
        {
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        void IEnumerator.Reset()
        {
            // Restarting means calling run() again for a new sequence.
            throw new System.NotSupportedException();
        }

        object IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return current;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public AnimationSequence(int state)
        {
            this.state = state;
        }
    }
}
