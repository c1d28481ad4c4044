/*
 * Nested enumerator for Polarbear that holds a step counter, the last yielded value and its owning
 * instance; Current returns that stored value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
    private sealed partial class DelayCoroutine : IEnumerator<object>, IEnumerator, IDisposable
    {
        private int state;

        private object current;

        public Polarbear Owner;

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Disposal does nothing, so ending enumeration early releases no state.
        /// </summary>
        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }
    }
}
