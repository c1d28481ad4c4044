/*
 * Exposes the loader's current value through both the generic and non-generic enumerator
 * interfaces, so callers using either see the same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;

public partial class ClientObjectManager : MonoBehaviour
{
    private sealed partial class ClientObjectLoader : IEnumerator<object>, IEnumerator, IDisposable
    {
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        /// <summary>
        /// Empty body: disposing the loader releases nothing and leaves its state unchanged.
        /// </summary>
        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }
    }
}
