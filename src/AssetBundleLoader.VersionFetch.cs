/*
 * Reads a version number for a scene's bundle as a coroutine, polling a WWW download every tenth
 * of a second. MoveNext runs Advance and disposes the routine if Advance throws. Advance resumes
 * from the state field: 0 starts the request, 1 rechecks it after a wait, and 2 ends the
 * iteration. A failed download writes its error into the bundle's label. A successful one stores
 * the parsed text as Context.Priority and sets Owner.isBusy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class AssetBundleLoader
{
    private sealed partial class AssetFetchRoutine : IEnumerator<object>, IEnumerator, IDisposable
    {
        bool IEnumerator.MoveNext()
        {
            bool handled = false;
            try
            {
                bool result = Advance();
                handled = true;
                return result;
            }
            finally
            {
                // handled stays false only when Advance threw.
                if (!handled)
                {
                    ((IDisposable)this).Dispose();
                }
            }
        }

        private bool Advance()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    // The random query value makes each request URL differ.
                    download = new WWW(Context.Name + ".version?L=" + UnityEngine.Random.value);
                    state = -3;
                    break;
                case 1:
                    state = -3;
                    break;
                case 2:
                    state = -1;
                    return false;
                default:
                    return false;
            }

            if (!download.isDone)
            {
                current = new WaitForSeconds(0.1f);
                state = 1;
                return true;
            }

            if (!string.IsNullOrEmpty(download.error))
            {
                Owner.bundlesByName[Context.Path].Label = "[VersionFile] " + download.error;
            }
            else
            {
                // If the text is not an integer, TryParse sets Priority to 0.
                int.TryParse(download.text, out Context.Priority);
                Owner.isBusy = true;
            }

            ia();
            download = null;
            current = null;
            state = 2;
            return true;
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }
    }

    private sealed partial class BundleLoadEnumerator : IEnumerator<object>, IEnumerator, IDisposable
    {
        private int state;

        private object current;

        public SceneRecord Context;

        public AssetBundleLoader Owner;

        private WWW request;

    }
}
