using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class AssetBundleLoader
{
    private sealed partial class BundleLoadEnumerator : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Non-generic Current; returns the current field for callers typed as plain IEnumerator.
        /// </summary>
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }
    }
}
