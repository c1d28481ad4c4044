/*
 * Downloads an asset bundle through Unity's cache as a coroutine, polls it every 0.1 seconds while
 * reporting progress on the owner, then stores either the bundle or an error label in the owner's
 * entry for the context path. MoveNext runs on an integer state: 0 starts the request, 1 and -3
 * mean a request is in flight, 2 means the last step was yielded, and -1 means finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AssetBundleLoader
{
    private sealed partial class BundleLoadEnumerator : IEnumerator<object>, IEnumerator, IDisposable
    {
        [System.Diagnostics.DebuggerHidden]
        public BundleLoadEnumerator(int state)
        {
            // Passing 0 makes the first MoveNext start the download.
            this.state = state;
        }

        bool IEnumerator.MoveNext()
        {
            bool r = false;
            try
            {
                switch (state)
                {
                    case 0:
                        state = -1;
                        UnityEngine.Debug.Log("[CustomBundleLibrary:LoadBundleRemote] Loading bundle " + Context.Path + " v" + Context.Priority);
                        // Priority is passed as the cache version, and the random query value
                        // makes each call's URL differ.
                        request = WWW.LoadFromCacheOrDownload(Context.Name.Trim() + "?L=" + UnityEngine.Random.value, Context.Priority);
                        state = -3;
                        break;
                    case 1:
                        state = -3;
                        break;
                    case 2:
                        state = -1;
                        r = true;
                        return false;
                    default:
                        r = true;
                        return false;
                }
                // While the request is pending, progress goes to Owner.Phase and the coroutine
                // waits 0.1 seconds; state 1 then comes back here through -3.
                if (!request.isDone)
                {
                    Owner.Phase = request.progress;
                    current = new WaitForSeconds(0.1f);
                    state = 1;
                    r = true;
                    return true;
                }
                // A failed download leaves Bundle unset and puts the error text in Label instead.
                if (!string.IsNullOrEmpty(request.error))
                {
                    Owner.bundlesByName[Context.Path].Label = "[BundleFile] " + request.error;
                }
                else
                {
                    Owner.bundlesByName[Context.Path].Bundle = request.assetBundle;
                }
                Owner.Phase = 1f;
                ReleaseWwwE();
                request = null;
                current = null;
                // One more step yields null; the next call, in state 2, returns false.
                state = 2;
                r = true;
                return true;
            }
            finally
            {
                // r stays false only when an exception escapes, so the request is released before
                // the exception propagates.
                if (!r)
                {
                    ((IDisposable)this).Dispose();
                }
            }
        }

        private void ReleaseWwwE()
        {
            state = -1;
            if (request != null)
            {
                ((IDisposable)request).Dispose();
            }
        }

        [System.Diagnostics.DebuggerHidden]
        void IDisposable.Dispose()
        {
            switch (state)
            {
                // Only these states hold a live request; once the download completes, the request
                // is already released and null.
                case -3:
                case 1:
                    try
                    {
                    }
                    finally
                    {
                        ReleaseWwwE();
                    }
                    break;
            }
        }

        object IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return current;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return current;
            }
        }
    }
}
