using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
    private sealed partial class AudioRoutine : IEnumerator<object>, IEnumerator, IDisposable
    {
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Hand-written coroutine state machine: state 0 yields a 2.5 second wait, state 1 runs
        /// once after it and finishes. Any other state returns false, so stepping again after
        /// completion does nothing.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    // State is set to -1 before yielding so a failure while building the wait
                    // leaves the routine finished rather than re-entering step 0.
                    state = -1;
                    current = new WaitForSeconds(2.5f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    // Walk is switched on before rolling is switched off.
                    Owner.polarbear.SetBool("walk", true);
                    Owner.polarbear.SetBool("rolling", false);
                    return false;
                default:
                    return false;
            }
        }
    }
}
